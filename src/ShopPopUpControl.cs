/*
 * Sells one colour item, either for GameSparks coins or through a real-money Unity IAP purchase.
 * The caller must call SetItemType before SetItemID, because the ID is built from the current
 * type. Both must run before Start, which derives the store product ID from itemID. Awake fetches
 * the player's coins. Both purchase paths end in UnlockItem, which unlocks the colour on the
 * source button and starts the close animation. The GameObject itself is destroyed only in
 * DestroyOnAnimation.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

using System;
using System.Text;
using System.Collections.Generic;

using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class ShopPopUpControl : PopUpControl, IStoreListener
{
    #region REFERENCES
    //Enum type
    [SerializeField] private ItemType currentItemType;

    //Item ID
    [SerializeField] private string itemID;

    //IAP Product ID
    private string storeID;

    //Item
    private Image itemImage;

    //Object clicked to open PopUp
    [SerializeField] private GameObject sourceObject;

    //Text
    public TextMeshProUGUI coinsText;
    
    //Error
    private GameObject errorStatusObject;
    private TextMeshProUGUI errorText;

    //Coins
    [SerializeField] private int playerCoins;

    /// <summary>
    /// This default stays in use until the SetItemCoinPrice reply replaces it, and BuyWithCoins
    /// compares against whatever value is current.
    /// </summary>
    [SerializeField] private int coinItemPrice=1000;

    //Buy Text
    public TextMeshProUGUI coinPriceText;
    public TextMeshProUGUI IAPPriceText;

    //Animator Reference
    private Animator uiAnimator;

    //Error message
    private const string notEnoughCoins = @"Error: You do not have enough coins.";
    private const string notInBeta = @"Error: This feature is not available in the beta.";
    #endregion

    #region BUILT-IN CALLBACKS
    private void Awake()
    {
        uiAnimator = GetComponent<Animator>();

        // Transform.Find returns null when the named child is absent, so GetComponent would throw
        // here.
        itemImage = transform.Find("ColourImage").GetComponent<Image>();

        errorStatusObject = transform.Find("ErrorStatusText(Pro)").gameObject;
        errorText = errorStatusObject.GetComponent<TextMeshProUGUI>();

        // The request is asynchronous, so playerCoins keeps its previous value until the reply
        // arrives.
        GetCoins();
    }

    private void Start()
    {
        // In beta the store is never initialised, so IsIAPInitialized stays false and the price
        // and purchase calls do nothing.
        if (!UtilityControl.instance.isBeta)
        {
            InitialiseIAPStore();
        }
    }
    #endregion

    #region IN-APP PURCHASE
    private IStoreController controller;
    private IExtensionProvider extensions;

    private void InitialiseIAPStore()
    {
        if (IsIAPInitialized())
        {
            return;
        }
        
        StandardPurchasingModule module = StandardPurchasingModule.Instance(UtilityControl.instance.currentAppStore);

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);

        StringBuilder storeIDBuilder = new StringBuilder();

        // For example, identifier "com.example.game" and itemID "X" give the storeID
        // "com.example.game.X".
        storeIDBuilder.Append(Application.identifier).Append(".").Append(itemID);

        storeID = storeIDBuilder.ToString();

        // Other stores register the product as NonConsumable. Google Play registers it as
        // Consumable, with the lowercased ID as its store-specific ID; storeID stays the key
        // passed to InitiatePurchase.
        if (module.appStore != AppStore.GooglePlay)
        {
            builder.AddProduct(storeID, ProductType.NonConsumable);
        }
        else
        {
            string coinKey = storeID.ToLower();

            builder.AddProduct(storeID, ProductType.Consumable, new IDs
            {
                {coinKey, GooglePlay.Name}
            });
        }

        // Initialisation completes asynchronously, and the result arrives in OnInitialized or
        // OnInitializeFailed on this listener.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Unlike the base version, this clears the popUpOpen flag and only triggers the close
    /// animation.
    /// </summary>
    public override void DestroyPopUp()
    {
        SoundManager.instance.playClickSound();
        PopUpManager.instance.popUpOpen = Constants.fullBoolFalse;
        uiAnimator.SetTrigger("CloseAnimation");
    }
    
    private void DestroyOnAnimation()
    {
        Destroy(gameObject);
    }

    public void SetItemCoinPrice()
    {
        LogEventRequest_getItemCoinPrice call = new GameSparks.Api.Requests.LogEventRequest_getItemCoinPrice();
        // If the request fails, the old price is kept, but the label is still refreshed below.
        call.Set_itemID(itemID).Send((response) =>
        {
            if (!response.HasErrors)
            {
                coinItemPrice = (int)response.ScriptData.GetNumber("itemCoinPrice").Value;
            }
            else
            {
            }
            coinPriceText.text = coinItemPrice.ToString();
        });
    }

    /// <summary>
    /// Gets the local currency price for the IAP product.
    /// </summary>
    public void SetIAPPrice()
    {
        if (IsIAPInitialized())
        {
            // The builder adds exactly one product, so index 0 is this popup's item.
            IAPPriceText.text = controller.products.all[0].metadata.localizedPriceString;
        }
    }
    #endregion

    #region LOGIC
    private void GetCoins()
    {
        new AccountDetailsRequest().Send((response) =>
        {
            if (response.HasErrors)
            {
            }
            else
            {
                // Currency1 is the same currency that BuyWithCoins spends through
                // SetCurrencyType(1).
                playerCoins = (int)response.Currency1.Value;
                coinsText.text = playerCoins.ToString();
            }
        });
    }

    /// <summary>
    /// Sets the object which opened the PopUp, so the item can be unlocked later.
    /// </summary>
    /// <param name="newSourceObject"> The object which opened the PopUp.</param>
    public void SetSourceObject(GameObject newSourceObject)
    {
        sourceObject = newSourceObject;
        // The source object must carry an Image, whose colour is copied to the shop image.
        SetItemColour(sourceObject.GetComponent<Image>().color);
    }

    /// <summary>
    /// Sets the ItemType for unlocking.
    /// </summary>
    /// <param name="newItemType">The type of item being unlocked.</param>
    public void SetItemType(ItemType newItemType)
    {
        currentItemType = newItemType;
    }

    /// <summary>
    /// Sets the item ID for unlocking.
    /// </summary>
    /// <param name="idNumber">The number to add to the end of the generic ID.</param>
    public void SetItemID(int idNumber)
    {
        // The number is cast to Colors. An undefined value yields its digits as the name; for
        // example, type Ball with 7 gives "Ball7" if 7 is not a Colors member.
        string idEnding = ((Colors)idNumber).ToString();

        itemID = currentItemType.ToString() + idEnding;
    }

    /// <summary>
    /// Sets the item image in the shop.
    /// </summary>
    /// <param name="newImage">The image of the item.</param>
    public void SetItemImage(Sprite newImage)
    {
        itemImage.sprite = newImage;
    }

    /// <summary>
    /// Sets the colour of the image in the shop.
    /// </summary>
    /// <param name="newColour">The colour of the item.</param>
    public void SetItemColour(Color newColour)
    {
        itemImage.color = newColour;
    }

    /// <summary>
    /// Attempts to buy the item with coins.
    /// </summary>
    public void BuyWithCoins()
    {
        // This check uses cached values, and the server performs the actual debit. If the server
        // returns an error, nothing happens and the popup stays open.
        if (playerCoins >= coinItemPrice)
        {
            new BuyVirtualGoodsRequest().SetShortCode(itemID)
            .SetQuantity(1)
            .SetCurrencyType(1)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    UnlockItem();
                }
            });
        }
        else
        {
            errorText.text = notEnoughCoins;
            errorStatusObject.SetActive(Constants.fullBoolTrue);
        }
    }

    public void BuyWithIAP()
    {
        // iPhone builds get the same message as beta builds.
        if (UtilityControl.instance.isBeta || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            errorText.text = notInBeta;
            errorStatusObject.SetActive(Constants.fullBoolTrue);
        }
        else if (IsIAPInitialized())
        {
            // The outcome is delivered to ProcessPurchase or OnPurchaseFailed.
            controller.InitiatePurchase(storeID);
        }
    }

    /// <summary>
    /// Unlocks the item the player purchased.
    /// </summary>
    public void UnlockItem()
    {
        // Every type other than Ball is treated as a trail, so sourceObject must carry the
        // matching button component.
        if (currentItemType == ItemType.Ball)
        {
            sourceObject.GetComponent<BallColourButton>().UnlockColour();
        }
        else
        {
            sourceObject.GetComponent<TrailColourButton>().UnlockColour();
        }
        
        // The popup closes without waiting for this request's reply.
        LogEventRequest_awardShopAchievement call = new LogEventRequest_awardShopAchievement();
        call.Send((response) =>
        {
            if (!response.HasErrors)
            {
            }
        });

        //destroy popup after purchase.
        DestroyPopUp();
    }

    #endregion

    #region IAP CALLBACKS
    public void OnInitializeFailed(InitializationFailureReason error)
    {

    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string receipt = e.purchasedProduct.receipt;

        // A Unity IAP receipt is JSON whose "Store" and "Payload" fields are read below.
        var receiptParsed = (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(receipt);

        if (receiptParsed == null)
        {
            throw new InvalidReceiptDataException();
        }

        string store = (string)receiptParsed["Store"];
        string payload = (string)receiptParsed["Payload"];

        // The Amazon branch is chosen by the configured store, not by the receipt's Store field.
        if (UtilityControl.instance.currentAppStore == AppStore.AmazonAppStore)
        {
            string amazonUserId = extensions.GetExtension<IAmazonExtensions>().amazonUserId;

            var payloadParsed = (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(payload);

            // The receipt ID from the payload is sent with the Amazon user ID so GameSparks can
            // verify the purchase before UnlockItem runs.
            string receiptId = (string)payloadParsed["receiptId"];

            new AmazonBuyGoodsRequest()
            .SetAmazonUserId(amazonUserId)
            .SetReceiptId(receiptId)
            .SetUniqueTransactionByPlayer(true)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    UnlockItem();
                }
                else
                {
                    DestroyPopUp();
                }
            });
        }
        else if (store == GooglePlay.Name)
        {
            bool validPurchase = true;

            // The receipt is validated locally against the Google Play and Apple key data.
            // Validate throws IAPSecurityException on an invalid receipt, which sets validPurchase
            // to false.
            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

            try
            {
                var result = validator.Validate(receipt);

                Debug.Log("Receipt is valid. Contents:");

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

            if (validPurchase == true)
            {
                // The Google Play payload holds the signed purchase data under "json" and its
                // "signature"; both are forwarded to GameSparks.
                var googlePlayParsed = (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(payload);

                string googlePlayPayload = (string)googlePlayParsed["json"];

                string googlePlaySignature = (string)googlePlayParsed["signature"];

                new GooglePlayBuyGoodsRequest()
                    .SetSignature(googlePlaySignature)
                    .SetSignedData(googlePlayPayload)
                    .SetUniqueTransactionByPlayer(true)
                    .Send((response) =>
                    {
                        if (!response.HasErrors)
                        {
                            UnlockItem();
                        }
                        else
                        {
                            DestroyPopUp();
                        }
                    });
            }
        }
        // Complete is returned right away, before any GameSparks reply; unlocking happens later in
        // those callbacks. Receipts from any other store reach this line without starting a
        // request.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        if (UtilityControl.instance.currentAppStore == AppStore.AmazonAppStore)
        {
            string amazonUserId = extensions.GetExtension<IAmazonExtensions>().amazonUserId;
        }

        //Assign references.
        this.controller = controller;
        // Setting both fields makes IsIAPInitialized true, which SetIAPPrice needs, so the
        // assignment must come before the price update.
        this.extensions = extensions;

        //Set store prices
        SetIAPPrice();
    }
    
    private bool IsIAPInitialized()
    {
        //return true if both references are set.
        return controller != null && extensions != null;
    }
    #endregion
}
