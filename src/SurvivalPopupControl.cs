/*
 * Runs the survival-mode retry popup: it shows a countdown to the next UTC midnight and binds its
 * one button to either a free rewarded ad or a paid consumable token. Awake picks the path by
 * assigning adButtonDelegate, and AdsButton just invokes whatever is assigned. The ad path and a
 * validated purchase both end in GetRetryToken, which asks the server to reset survival mode and
 * closes the popup only on success. Unity IAP is set up in InitialiseIAP and finishes
 * asynchronously in OnInitialized; purchase attempts before then are ignored.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using TMPro;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using System;
using UnityEngine.Purchasing.Security;
using Facebook.MiniJSON;

/// <summary>
/// Implementing IStoreListener makes this instance the target of Unity IAP's OnInitialized,
/// OnInitializeFailed, ProcessPurchase and OnPurchaseFailed callbacks.
/// </summary>
public class SurvivalPopupControl: PopUpControl, IStoreListener {

    public TextMeshProUGUI time;

    /// <summary>
    /// Set only from the server reply in Awake; on paths where that request is never sent it stays
    /// false, so a successful reset in GetRetryToken also logs the ad as watched.
    /// </summary>
    bool hasSeenAd;

    public TextMeshProUGUI watchAdText;

    private IStoreController controller;
    private IExtensionProvider extensions;

    /// <summary>
    /// Built in InitialiseIAP and reused by BuyRetryTokenWithIAP as the product to purchase.
    /// </summary>
    string storeID;

    delegate void AdButtonDelegate();
    /// <summary>
    /// Null until Awake's chosen path assigns it, so AdsButton does nothing in beta builds or while
    /// the server reply is still pending.
    /// </summary>
    AdButtonDelegate adButtonDelegate;

    void LateUpdate()
    {
        GetTimeLeftToReset();
    }

    /// <summary>
    /// Non-beta and online: if an ad is ready the server decides between the free ad and IAP,
    /// otherwise IAP is used directly. Offline always shows the unavailable popup. Beta builds
    /// leave the button unbound.
    /// </summary>
    void Awake () {
        if (!UtilityControl.instance.isBeta)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (Advertisement.IsReady())
                {
                    // The reply is asynchronous, so the button stays unbound until this callback
                    // runs.
                    new GameSparks.Api.Requests.LogEventRequest_hasWatchedSurvivalAd().Send((response) =>
                    {
                        if (!response.HasErrors && GameSparks.Core.GS.Authenticated)
                        {
                            hasSeenAd = (bool)response.ScriptData.GetBoolean("seenSurvivalAd");

                            if (!hasSeenAd)
                            {
                                adButtonDelegate = GetRetryTokenByAds;
                                watchAdText.text = "Earn a free retry token";
                            } else
                            {
                                InitialiseIAP();
                            }
                        } else
                        {
                            // A server error or an unauthenticated session is treated the same as
                            // having no connection.
                            ShowSurvivalUnavailable();
                        }
                    });

                } else
                {
                    InitialiseIAP();
                }
            } else
            {
                ShowSurvivalUnavailable();
            }
        } else
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ShowSurvivalUnavailable();
            }
        }
    }

    void ShowSurvivalUnavailable()
    {
        PopUpManager.instance.ShowPopUp(PopUpType.NoConnectionPopUp);
    }

    /// <summary>
    /// The button is rebound to purchasing before the initialized check, so it switches to IAP even
    /// when the store is already set up; the early return avoids calling UnityPurchasing.Initialize
    /// a second time.
    /// </summary>
    void InitialiseIAP()
    {
        adButtonDelegate = BuyRetryTokenWithIAP;
        watchAdText.text = "Buy a retry token";

        if (IsIAPInitialized())
        {
            return;
        }

        var module = StandardPurchasingModule.Instance(UtilityControl.instance.currentAppStore);
        var builder = ConfigurationBuilder.Instance(module);

        StringBuilder stringBuilder = new StringBuilder();
        // For an identifier "com.example.game" this gives "com.example.game.SurvivalRetryToken";
        // Google Play is mapped to the all-lowercase form and Amazon to the exact-case form.
        stringBuilder.Append(Application.identifier).Append(".").Append("SurvivalRetryToken");
        storeID = stringBuilder.ToString();

        string lowercase = storeID.ToLower();

        builder.AddProduct(storeID, ProductType.Consumable,
            new IDs() {
                    { lowercase, GooglePlay.Name},
                    { storeID, AmazonApps.Name },
            }
        );

        // Initialization is asynchronous and reports back through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    bool IsIAPInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return controller != null && extensions != null;
    }

    /// <summary>
    /// Example: at 21:15:30 UTC the span to midnight is 2:44:30, shown as "02:44:30". At exactly
    /// midnight the span is one full day, whose Hours part is 0, so it shows "00:00:00".
    /// </summary>
    void GetTimeLeftToReset()
    {
        DateTime now = System.DateTime.UtcNow;
        DateTime tomorrow = now.Date.AddDays(1);
        TimeSpan timeUntilDaily = tomorrow.Subtract(now);

        StringBuilder timeDisplay = new StringBuilder();
        timeDisplay.AppendFormat("{0:D2}", timeUntilDaily.Hours);
        timeDisplay.Append(":");
        timeDisplay.AppendFormat("{0:D2}", timeUntilDaily.Minutes);
        timeDisplay.Append(":");
        timeDisplay.AppendFormat("{0:D2}", timeUntilDaily.Seconds);
        time.text = timeDisplay.ToString();
    }

    /// <summary>
    /// Entry point for the UI button; a null delegate makes it a no-op.
    /// </summary>
    public void AdsButton()
    {
        if (adButtonDelegate != null)
        {
            adButtonDelegate();
        }
    }

    /// <summary>
    /// Without a ready store controller the press is dropped; the outcome otherwise arrives in
    /// ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    void BuyRetryTokenWithIAP()
    {
        if (IsIAPInitialized())
        {
            controller.InitiatePurchase(storeID);
        }
    }

    void GetRetryTokenByAds()
    {
        // Readiness and connectivity are checked again because time may have passed since Awake.
        if (Advertisement.IsReady() && Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (!Debug.isDebugBuild)
            {
                UnityEngine.Analytics.Analytics.CustomEvent("Survival Ads Button Pressed");
            }

            // The flag is raised before Show and cleared in the callback for every result, but
            // only a Finished result grants the token; skipped or failed ads give nothing.
            PopUpManager.instance.advertIsPlaying = true;

            Advertisement.Show("rewardedVideo", new ShowOptions
            {
                resultCallback = result =>
                {
                    if (result == ShowResult.Finished)
                    {
                        GetRetryToken();
                    }
                    PopUpManager.instance.advertIsPlaying = false;
                }
            });
        }
    }

    /// <summary>
    /// Fire-and-forget: the server response is ignored.
    /// </summary>
    static void SetAdAsWatched()
    {
        new GameSparks.Api.Requests.LogEventRequest_survivalAdWatched().Send((response) =>
        {
        });
    }

    #region IAP Code

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        ShowSurvivalUnavailable();
    }

    /// <summary>
    /// The unified receipt is a JSON object with Store and Payload keys. On the Amazon store the
    /// token is granted without local validation. Google Play receipts go through
    /// CrossPlatformValidator first. A receipt from any other store grants nothing. Every path that
    /// does not throw returns Complete, telling Unity IAP the purchase has been processed.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // A consumable product has been purchased by this user.
        string receipt = e.purchasedProduct.receipt;

        Dictionary<string, object> dict = Json.Deserialize(receipt) as Dictionary<string, object>;
        if (dict == null)
        {
            // Deserialize yields null when the receipt is not a JSON object.
            throw new InvalidReceiptDataException();
        }
        string store = (string)dict["Store"];
        string payload = (string)dict["Payload"];

        // This branch follows the configured app store, not the receipt's Store field.
        if (UtilityControl.instance.currentAppStore == AppStore.AmazonAppStore)
        {
            string userId = extensions.GetExtension<IAmazonExtensions>().amazonUserId;
            Dictionary<string, object> payloadDict = Json.Deserialize(payload) as Dictionary<string, object>;
            string receiptId = (string)payloadDict["receiptId"];

            GetRetryToken();
        } else if (store == GooglePlay.Name)
        {
            bool validPurchase = true; // Presume valid for platforms with no R.V.

            // Unity IAP's validation logic is only included on these platforms.
            CrossPlatformValidator validator = new CrossPlatformValidator(GooglePlayTangle.Data(),AppleTangle.Data(), Application.identifier);
            // Validate throws IAPSecurityException for a receipt that fails validation; that case
            // is caught so no token is granted. Other exception types are not caught here.
            try
            {
                // On Google Play, result will have a single product enumerated.
                // On Apple stores, receipts contain multiple products.
                var result = validator.Validate(receipt);
                // For informational purposes, we list the receipt(s)
                Debug.Log("Receipt is valid. Contents:");
                // Logging only; nothing in this loop affects the grant decision.
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    Debug.Log(productReceipt.productID);
                    Debug.Log(productReceipt.purchaseDate);
                    Debug.Log(productReceipt.transactionID);
                    
                    GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                    if (null != google)
                    {
                        Debug.Log(google.transactionID);
                        Debug.Log(google.purchaseState);
                    }
                }
            }
            catch (IAPSecurityException)
            {
                Debug.Log("Invalid receipt, not unlocking content");
                validPurchase = false;
            }

            if (validPurchase)
            {
                Dictionary<string, object> payloadDict = Json.Deserialize(payload) as Dictionary<string, object>;
                string json = (string)payloadDict["json"];
                string signature = (string)payloadDict["signature"];

                GetRetryToken();
            }
        }

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// If the server returns an error, the popup stays open and no ad-watched event is logged.
    /// </summary>
    void GetRetryToken()
    {
        new GameSparks.Api.Requests.LogEventRequest_resetSurvivalMode().Send((response) =>
        {
            if (!response.HasErrors)
            {
                if (!hasSeenAd)
                {
                    SetAdAsWatched();
                }
                DestroyPopUp();
            }
        });
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        // A product purchase attempt did not succeed.
    }

    /// <summary>
    /// Once both references are stored, IsIAPInitialized returns true and purchases can start.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        if (UtilityControl.instance.currentAppStore == AppStore.AmazonAppStore)
        {
            string userId = extensions.GetExtension<IAmazonExtensions>().amazonUserId;
        }
        this.controller = controller;
        this.extensions = extensions;
    }
    #endregion IAP Code
}
