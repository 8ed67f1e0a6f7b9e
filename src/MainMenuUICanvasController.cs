/*
 * Drives the main menu: it shows one panel at a time, handles the back key and signs the player in
 * to GameSparks. If the service is not yet available when the menu wakes, a GameSparksAvailable
 * handler signs in once it is, trying the player's Facebook token first and falling back to device
 * login. A successful sign-in sets canAccessSocial, which gates the social panel, and
 * SetDisplayName writes the signed-in name onto the social label. Every panel switch also hands
 * PopUpManager the panel now shown. Menu actions send analytics events only outside debug builds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using TMPro;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using Facebook.Unity;
using GameSparks.Core;

public class MainMenuUICanvasController : ManagedBehaviour
{

    /// <summary>
    /// Panel roots. Each switch method activates one of them and deactivates the others.
    /// </summary>
    public GameObject mainMenu, credits, options, social, leaderboards, achievements;

    public GameObject demoLabel;

    public TextMeshProUGUI socialLabelPro;

    public TextMeshProUGUI buildLabelValueTextPro;

    /// <summary>
    /// True once a GameSparks sign-in has succeeded; Social() does nothing while it is false.
    /// </summary>
    private bool canAccessSocial;

    public Image gameLogo;

    private OptionsControl optionsControl;

    /// <summary>
    /// Holds the scene load started by StartGameAsync, whose activation stays off until
    /// allowSceneActivation is set true on it.
    /// </summary>
    private AsyncOperation startGameOperation;

    void Awake()
    {

        buildLabelValueTextPro.text = Application.version;

        optionsControl = options.GetComponent<OptionsControl>();

        // When the service is already available, this handler isn't added, and sign-in state is
        // read later in MainMenu().
        if(!GS.Available)
        {
            socialLabelPro.text = "Service N/A";

            GS.GameSparksAvailable += MainMenuGSCallback;
        }
    }

    void Start()
    {
        // Admin mode is reset whenever the menu starts, so the hidden tap sequence in options has
        // to be repeated each time.
        UtilityControl.instance.enableAdminMode = false;

        if(!UtilityControl.instance.isBeta)
        {
            // Find returns null for a missing or inactive object, so the label must exist, active,
            // under exactly this name.
            GameObject.Find("BetaVersionText(Pro)").SetActive(false);
        }

        MainMenu();
    }

    private IEnumerator StartGameAsync()
    {
        yield return null;

        startGameOperation = SceneManager.LoadSceneAsync("game");
        // With activation off, Unity stops the load short of completion and isDone stays false.
        // The loop below therefore keeps yielding until allowSceneActivation is set true on
        // startGameOperation.
        startGameOperation.allowSceneActivation = false;

        while (!startGameOperation.isDone)
        {
            yield return null;
        }
    }

    public override void ManagedUpdate()
    {
        // Escape is also what the Android back button sends. Nothing happens while an advert
        // plays. Otherwise an open pop-up is closed first; failing that, the main menu quits the
        // app, an options sub-screen returns to the options main panel, and any other panel
        // returns to the main menu.
        if (Input.GetKeyUp(KeyCode.Escape) && !PopUpManager.instance.advertIsPlaying)
        {
            if(PopUpManager.instance.popUpOpen)
            {
                // The pop-up is found by tag, so an active object tagged PopUp must exist whenever
                // popUpOpen is true.
                GameObject.FindGameObjectWithTag("PopUp").GetComponent<PopUpControl>().DestroyPopUp();
            }
            else
            {
                if(mainMenu.activeInHierarchy)
                {
                    Application.Quit();
                }
                else if(options.activeInHierarchy)
                {
                    // Every options sub-screen hides mainPanel, so an inactive mainPanel means a
                    // sub-screen is showing. This resets the same objects that
                    // OptionsControl.OnEnable does.
                    if(!optionsControl.mainPanel.activeInHierarchy)
                    {
                        optionsControl.mainPanel.SetActive(true);
                        optionsControl.ShowMainMenuButton();
                        optionsControl.feedbackForm.SetActive(false);
                        optionsControl.feedbackAlert.SetActive(false);
                        optionsControl.ballColourPanelControl.gameObject.SetActive(false);
                        optionsControl.trailColourPanelControl.gameObject.SetActive(false);
                        optionsControl.customiseBallPanelControl.gameObject.SetActive(false);
                    }
                    else
                    {
                        MainMenu();
                    }
                }
                else
                {
                    MainMenu();
                }
            }
        }
    }

    private void OnGSAuthentication(string obj)
    {
        SetDisplayName();
    }

    void OnDestroy()
    {
        GS.GameSparksAuthenticated -= OnGSAuthentication;
    }

    /// <summary>
    /// Runs on availability changes. The flag argument is ignored, and authentication state is read
    /// from GS instead.
    /// </summary>
    private void MainMenuGSCallback(bool obj)
    {
        if(!GS.Authenticated)
        {
            if(!FB.IsInitialized)
            {
                // FB.Init calls InitFacebookSDK back once the SDK is ready.
                FB.Init(InitFacebookSDK, null, null);
            }
            else
            {
                InitFacebookSDK();
            }
        }
        else
        {
            canAccessSocial = true;
        }
    }

    /// <summary>
    /// Tries the existing Facebook session first. Every failure path (SDK not ready, not logged in,
    /// or a rejected token) falls back to DeviceLogin.
    /// </summary>
    private void InitFacebookSDK()
    {
        if(FB.IsInitialized)
        {
            FB.ActivateApp();

            if(FB.IsLoggedIn)
            {
                // Signs in to GameSparks with the current Facebook access token. Success shows the
                // name and opens access to the social panel.
                new FacebookConnectRequest().SetAccessToken(AccessToken.CurrentAccessToken.TokenString).Send((AuthenticationResponse response) =>
                {
                    if (response.HasErrors)
                    {
                        DeviceLogin();
                        return;
                    }
                    else
                    {
                        SetDisplayName();
                        canAccessSocial = true;
                        return;
                    }
                });
            }
            else
            {
                DeviceLogin();
                return;
            }
        }
        else
        {
            DeviceLogin();
            return;
        }
    }

    /// <summary>
    /// Signs in using the device as the account. On failure nothing changes, so canAccessSocial
    /// stays false and the label keeps its text.
    /// </summary>
    private void DeviceLogin()
    {
        new DeviceAuthenticationRequest().Send((AuthenticationResponse response) =>
        {
            if(response.HasErrors)
            {
                return;
            }
            else
            {
                // A null NewPlayer counts as false, so only a freshly created account is given the
                // display name Anonymous before the label is refreshed.
                if(response.NewPlayer.GetValueOrDefault())
                {
                    new ChangeUserDetailsRequest().SetDisplayName("Anonymous").Send((ChangeUserDetailsResponse userResponse) =>
                    {
                        if(userResponse.HasErrors)
                        {
                            return;
                        }
                        else
                        {
                            SetDisplayName();
                        }
                    });
                }

                // Set as soon as device sign-in succeeds, without waiting for the name change
                // above.
                canAccessSocial = true;
                return;
            }
        });
    }

    /// <summary>
    /// Reads the account's display name from GameSparks and writes it into the social label, or Not
    /// Logged In on error. It then activates the label's parent either way.
    /// </summary>
    public void SetDisplayName()
    {
        new AccountDetailsRequest().Send((AccountDetailsResponse response) =>
        {
            if(response.HasErrors)
            {
                socialLabelPro.text = "Not Logged In";
            }
            else
            {
                socialLabelPro.text = "Logged in as: " + response.DisplayName;
            }

            socialLabelPro.transform.parent.gameObject.SetActive(true);
        });
    }

    public void StartGame()
    {
        // A zero or missing OpenedTutorial flag means the tutorial has never been opened, so a
        // first-time pop-up replaces the game-mode choice.
        if (PlayerPrefs.GetInt("OpenedTutorial", 0) == 0)
        {
            PopUpManager.instance.ShowPopUp(PopUpType.FirstTimePopUp);
        }
        else
        {
            PopUpManager.instance.ShowPopUp(PopUpType.GameModePopUp);
        }
    }
	
	public void Instructions()
	{
        // Only the first visit sets the flag and reports the tutorial as not skipped; later visits
        // go straight to the scene.
        if(PlayerPrefs.GetInt("OpenedTutorial", 0) == 0)
        {
            PlayerPrefs.SetInt("OpenedTutorial", 1);

            if(!Debug.isDebugBuild)
            {
                Analytics.CustomEvent("First Time Tutorial", new Dictionary<string, object>()
                {
                    { "Skipped", false }
                });
            }
        }

        UtilityControl.instance.LoadScene("tutorial");
	}

    public void MainMenu()
    {
        mainMenu.SetActive(true);

        credits.SetActive(false);
        options.SetActive(false);
        leaderboards.SetActive(false);
        social.SetActive(false);
        achievements.SetActive(false);

        // When not yet signed in, the label shows Not Logged In and OnGSAuthentication is
        // subscribed, so SetDisplayName runs once authentication completes.
        if(GS.Authenticated)
        {
            canAccessSocial = true;
            SetDisplayName();
        }
        else
        {
            socialLabelPro.text = "Not Logged In";
            canAccessSocial = false;

            GS.GameSparksAuthenticated -= OnGSAuthentication;
            GS.GameSparksAuthenticated += OnGSAuthentication;
        }

        // Pop-ups are placed relative to the panel now shown; every panel switch repeats this.
        PopUpManager.instance.SetPopUpCanvas(mainMenu.transform);
    }

	/// <summary>
	/// Fires the ExitPanel trigger on the first active panel, in the order credits, options,
	/// social, leaderboards, achievements. That panel is hidden only if its animator is already
	/// moving into panelspinexitanimation at the time of the call. The main menu is shown either
	/// way.
	/// </summary>
	private void ExitPanel()
	{
        Animator panelAnimator = null;

        if (credits.activeInHierarchy)
		{
            panelAnimator = credits.GetComponentInChildren<Animator>();
            panelAnimator.SetTrigger("ExitPanel");
            // A trigger is acted on at the animator's next update, so this check sees the
            // transition state as it was before the trigger was set.
            if (panelAnimator.IsInTransition(0))
            {
                if (panelAnimator.GetNextAnimatorStateInfo(0).IsName("panelspinexitanimation"))
                {
                    credits.SetActive(false);
                }
            }
        }
		else if (options.activeInHierarchy)
		{
            panelAnimator = options.GetComponentInChildren<Animator>();
            panelAnimator.SetTrigger("ExitPanel");
            if (panelAnimator.IsInTransition(0))
            {
                if (panelAnimator.GetNextAnimatorStateInfo(0).IsName("panelspinexitanimation"))
                {
                    options.SetActive(false);
                }
            }
        }
		else if (social.activeInHierarchy)
		{
            panelAnimator = social.GetComponentInChildren<Animator>();
            panelAnimator.SetTrigger("ExitPanel");
            if (panelAnimator.IsInTransition(0))
            {
                if (panelAnimator.GetNextAnimatorStateInfo(0).IsName("panelspinexitanimation"))
                {
                    social.SetActive(false);
                }
            }
        }
        else if(leaderboards.activeInHierarchy)
        {
            panelAnimator = leaderboards.GetComponentInChildren<Animator>();
            panelAnimator.SetTrigger("ExitPanel");
            if (panelAnimator.IsInTransition(0))
            {
                if (panelAnimator.GetNextAnimatorStateInfo(0).IsName("panelspinexitanimation"))
                {
                    leaderboards.SetActive(false);
                }
            }
        }
        else if(achievements.activeInHierarchy)
        {
            panelAnimator = achievements.GetComponentInChildren<Animator>();
            panelAnimator.SetTrigger("ExitPanel");
            if (panelAnimator.IsInTransition(0))
            {
                if (panelAnimator.GetNextAnimatorStateInfo(0).IsName("panelspinexitanimation"))
                {
                    achievements.SetActive(false);
                }
            }
        }

        mainMenu.SetActive(true);
    }

	public void Credits()
	{
        mainMenu.SetActive(false);
		credits.SetActive(true);

        options.SetActive(false);
		social.SetActive(false);
        leaderboards.SetActive(false);
        achievements.SetActive(false);

        PopUpManager.instance.SetPopUpCanvas(credits.transform);
    }

	public void Options()
	{
        mainMenu.SetActive(false);
		options.SetActive(true);

        credits.SetActive(false);
		social.SetActive(false);
        leaderboards.SetActive(false);
        achievements.SetActive(false);

        PopUpManager.instance.SetPopUpCanvas(options.transform);
    }

    public void Social()
    {
        if(canAccessSocial)
        {
            mainMenu.SetActive(false);
            social.SetActive(true);

            credits.SetActive(false);
            options.SetActive(false);
            leaderboards.SetActive(false);
            achievements.SetActive(false);

            PopUpManager.instance.SetPopUpCanvas(social.transform);
        }
    }

    public void Leaderboards()
    {
        mainMenu.SetActive(false);
        leaderboards.SetActive(true);

        credits.SetActive(false);
        options.SetActive(false);
        social.SetActive(false);
        achievements.SetActive(false);

        PopUpManager.instance.SetPopUpCanvas(leaderboards.transform);

        // The board is fetched again each time the panel opens, using the type last saved by the
        // arrow buttons.
        LeaderboardScript scoreboard = leaderboards.GetComponentInChildren<LeaderboardScript>();
        scoreboard.GetLeaderboard();

        if(!Debug.isDebugBuild)
        {
            Analytics.CustomEvent("Leaderboards Opened");
        }
    }
    
    public void Trophies()
    {
        mainMenu.SetActive(false);
        achievements.SetActive(true);

        credits.SetActive(false);
        options.SetActive(false);
        social.SetActive(false);
        leaderboards.SetActive(false);

        PopUpManager.instance.SetPopUpCanvas(achievements.transform);

        if(!Debug.isDebugBuild)
        {
            Analytics.CustomEvent("Achievements Opened");
        }
    }

    public void GoToSite()
    {
        // Each external link opens in the system browser and, outside debug builds, records which
        // kind of link was followed.
        Application.OpenURL("https://studio.example/");

        if(!Debug.isDebugBuild)
        {
            Analytics.CustomEvent("External Link Opened", new Dictionary<string, object>()
            {
                { "Link Type", "Website" }
            });
        }
    }

    public void GoToFBPage()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio/");

        if(!Debug.isDebugBuild)
        {
            Analytics.CustomEvent("External Link Opened", new Dictionary<string, object>()
            {
                { "Link Type", "Facebook" }
            });
        }
    }

    public void GoToTwitter()
    {
        Application.OpenURL("https://twitter.com/exampledev");

        if(!Debug.isDebugBuild)
        {
            Analytics.CustomEvent("External Link Opened", new Dictionary<string, object>()
            {
                { "Link Type", "Twitter" }
            });
        }
    }

    /// <summary>
    /// Lets UI events play the shared click sound.
    /// </summary>
    public void PlaySoundOnClick()
    {
        SoundManager.instance.playClickSound();
    }
}
