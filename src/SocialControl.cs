using UnityEngine;
using TMPro;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class SocialControl : MonoBehaviour
{
    //Label to display logged in account
    public TextMeshProUGUI loggedInAsText;

    //Name of AuthManager button.
    public TextMeshProUGUI facebookButtonText;

    //Error
    public TextMeshProUGUI displayChangeStatusText;

    //Facebook Auth Token
    private string fbAuthToken = string.Empty;

    //Change Display Name field and Facebook image, kept once found: Find misses them once hidden.
    private GameObject inputField;
    private GameObject fbImage;

    //Update panel when enabled
    private void OnEnable()
    {
        displayChangeStatusText.gameObject.SetActive(Constants.fullBoolFalse);
        UpdateSocialPanel();
    }

    /// <summary>
    /// Updates the social panel with the correct login details.
    /// </summary>
    private void UpdateSocialPanel()
    {
        //Reference to change Display Name field.
        inputField = inputField ?? GameObject.Find("DisplayInputField");
        fbImage = fbImage ?? GameObject.Find("FBImage");

        //Check if player is authenticated
        if (GameSparks.Core.GS.Authenticated)
        {
            AccountDetailsRequest account = new AccountDetailsRequest();
            account.Send((response) =>
            {
                //Check if Facebook is already Loaded. Load if not.
                if (!Facebook.Unity.FB.IsInitialized)
                {
                    Facebook.Unity.FB.Init(OnInitComplete);
                }

                //Check for errors
                if (response.HasErrors)
                {
                    //Error message
                    loggedInAsText.text = "Unable to connect to GameSparks service";

                    //Disable unnecessary objects
                    inputField.SetActive(Constants.fullBoolFalse);

                    facebookButtonText.text = "Error";

                    fbImage.SetActive(Constants.fullBoolFalse);
                }
                else
                {
                    //Set display name and enable input box.
                    loggedInAsText.text = "Display Name: " + response.DisplayName;
                    inputField.SetActive(Constants.fullBoolTrue);

                    //Enable facebook button.
                    fbImage.SetActive(Constants.fullBoolTrue);

                    //Change facebook button depending on the linked status.
                    if (response.ExternalIds != null)
                    {
                        if (response.ExternalIds.ContainsKey("FB"))
                        {
                            //If Facebook is linked
                            if (Facebook.Unity.FB.IsLoggedIn)
                            {
                                facebookButtonText.text = "Log out of";
                            }
                            else
                            {
                                //get the saved FB Auth Token.
                                if (!Application.isEditor)
                                {
                                    fbAuthToken = PlayerPrefs.GetString("fbAuthToken");

                                    if (fbAuthToken != string.Empty)
                                    {
                                        GameSparksFBReconnect();
                                    }
                                    else
                                    {
                                        Debug.Log("Facebook Not Linked");
                                        facebookButtonText.text = "Log in with";
                                    }
                                }
                                else
                                {
                                    Debug.Log("Facebook Not Linked");
                                    facebookButtonText.text = "Log in with";
                                }
                            }
                        }
                        else
                        {
                            facebookButtonText.text = "Log in with";
                        }
                    }
                    else
                    {
                        facebookButtonText.text = "Log in with";
                    }
                }
            });
        }
        else
        {
            //Error message
            loggedInAsText.text = "Unable to connect to GameSparks service";

            //Disable unnecessary objects
            inputField.SetActive(Constants.fullBoolFalse);

            facebookButtonText.text = "Error";

            fbImage.SetActive(Constants.fullBoolFalse);
        }

    }

    /// <summary>
    /// Initialises the FB SDK.
    /// </summary>
    private void OnInitComplete()
    {
        Facebook.Unity.FB.ActivateApp();

        //Check if the player is logged in.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            Facebook.Unity.FB.Mobile.RefreshCurrentAccessToken();

        }
        else
        {
            StartCoroutine(CheckFBInit());
        }
    }

    IEnumerator CheckFBInit()
    {
        yield return new WaitForSeconds(0.5f);

        //Check if the player is logged in.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            Facebook.Unity.FB.Mobile.RefreshCurrentAccessToken();

        }
    }

    /// <summary>
    /// Changes the player's display name.
    /// </summary>
    /// <param name="newName">New display name.</param>
    public void ChangeDisplayName(string newName)
    {
        if (newName.Length > 0)
        {
            ChangeUserDetailsRequest changeRequest = new ChangeUserDetailsRequest().SetDisplayName(newName);
            changeRequest.Send((userResponse) =>
            {
                displayChangeStatusText.gameObject.SetActive(Constants.fullBoolTrue);
                if (userResponse.HasErrors)
                {
                    displayChangeStatusText.text = "Unable to change display name";

                }
                else
                {
                    displayChangeStatusText.text = "Display name changed";
                    UpdateSocialPanel();
                }
            });
        }
    }

    /// <summary>
    /// Attempts to log into Facebook using the FB SDK.
    /// </summary>
    public void FBButton()
    {
        if (UtilityControl.instance.isBeta)
        {
            PopUpManager.instance.ShowPopUp(PopUpType.UnavailablePopUp);
        }
        else
        {
            if (!Facebook.Unity.FB.IsInitialized)
            {
                Facebook.Unity.FB.Init(FacebookConnect);
            }
            else
            {
                Facebook.Unity.FB.ActivateApp();
                FacebookConnect();
            }
        }
    }

    /// <summary>
    /// Logs in to Facebook SDK and permissions.
    /// </summary>
    private void FacebookConnect()
    {
        if (!Facebook.Unity.FB.IsLoggedIn)
        {
            List<string> permissions = new List<string>();

            permissions.Add("public_profile");
            permissions.Add("email");
            permissions.Add("user_friends");

            //Showing login popup
            Facebook.Unity.FB.LogInWithReadPermissions(permissions, GameSparksFBLogin);
        }
        else
        {
            //Disable the Facebook account once authenticated.
            SocialDisconnectRequest disconnectRequest = new SocialDisconnectRequest().SetSystemId("FB");
            disconnectRequest.Send((response) =>
            {
                if (response.HasErrors)
                {
                    if (response.Errors.ContainsKey("password"))
                    {
                        ResetPassword();
                    }
                    else if (response.Errors.ContainsKey("userName"))
                    {
                        ResetUsername();
                    }
                }
                else
                {
                    Debug.Log("Unlinked Facebook");
                    Facebook.Unity.FB.LogOut();
                }
            });

            //Reset UI
            UpdateSocialPanel();
        }
    }

    /// <summary>
    /// Resets the player's username, for unlinking.
    /// </summary>
    private void ResetUsername()
    {
        DateTime dateTime = DateTime.UtcNow;

        StringBuilder usernameBuilder = new StringBuilder();

        usernameBuilder.Append("BallsPlayer");
        usernameBuilder.Append(dateTime.Day);
        usernameBuilder.Append(dateTime.Month);
        usernameBuilder.Append(dateTime.Year);
        usernameBuilder.Append(dateTime.Hour);
        usernameBuilder.Append(dateTime.Minute);
        usernameBuilder.Append(dateTime.Second);

        string randomUsername = usernameBuilder.ToString();

        var changeRequest = new ChangeUserDetailsRequest().SetUserName(randomUsername);
        changeRequest.Send((pResponse) =>
        {
            if (pResponse.HasErrors)
            {

            }
            else
            {
                //Login to FB once again.
                FacebookConnect();
            }
        });
    }

    /// <summary>
    /// Resets the player's password, for unlinking.
    /// </summary>
    private void ResetPassword()
    {
        var changeRequest = new ChangeUserDetailsRequest().SetNewPassword(string.Empty);
        changeRequest.Send((pResponse) =>
        {
            if (pResponse.HasErrors)
            {

            }
            else
            {
                //Login to FB once again.
                FacebookConnect();
            }
        });
    }

    /// <summary>
    /// Links the player's Facebook account to their GameSparks account.
    /// </summary>
    /// <param name="result">Result from authenticating with GameSparks.</param>
    private void GameSparksFBLogin(Facebook.Unity.ILoginResult result)
    {

        //Check if the player is logged in.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            fbAuthToken = Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;

            PlayerPrefs.SetString("fbAuthToken", fbAuthToken);

            //Sign in with the Current Facebook Access Token.
            FacebookConnectRequest fbRequest = new FacebookConnectRequest().SetAccessToken(fbAuthToken).SetSwitchIfPossible(Constants.fullBoolTrue).SetSyncDisplayName(Constants.fullBoolTrue);
            fbRequest.Send((response) =>
            {
                if (response.HasErrors)
                {

                }
                else
                {
                    UpdateSocialPanel();
                }
            });
        }
        else
        {

        }
    }

    /// <summary>
    /// Reconnects the player's FB account to GameSparks, if there is an access token available.
    /// </summary>
    private void GameSparksFBReconnect()
    {
        FacebookConnectRequest fbRequest = new FacebookConnectRequest().SetAccessToken(fbAuthToken).SetSwitchIfPossible(Constants.fullBoolTrue).SetSyncDisplayName(Constants.fullBoolTrue);
        fbRequest.Send((response) =>
        {
            if (response.HasErrors)
            {

            }
            else
            {
                UpdateSocialPanel();
            }
        });
    }
}
