/*
 * Drives the trail colour picker panel, which swaps places with the customise-ball panel.
 * OpenPanel shows the picker, unlocks buttons for colours the account owns using an asynchronous
 * account request, and in admin mode unlocks every button at once. ChangeTrailColour applies,
 * saves and hands back a chosen colour when it is allowed. For a locked colour it opens the shop
 * popup instead, or the no-connection popup when there is no authenticated session.
 */
using UnityEngine;
using GameSparks.Api.Requests;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TrailColourPanelControl : MonoBehaviour {

    OptionsControl optionsControl;

    int currentTrailColour;

    GameObject trailText;

    public GameObject[] trailColourButtons;

    GameSparks.Core.GSData goods;

    public void Awake()
    {
        optionsControl = GetComponentInParent<OptionsControl>();
        trailText = optionsControl.customiseBallPanelControl.trailColorButton.transform.Find("RandomTextPro").gameObject;
        currentTrailColour = optionsControl.customiseBallPanelControl.CurrentTrailColor;
    }

    public void ChangeTrailColour(int colourTag)
    {
        // Tag 0 is always allowed without a lock check. For other tags, the lock is read from the
        // currently selected UI object, which is expected to be the pressed button and to carry a
        // TrailColourButton.
        if (colourTag == 0 || EventSystem.current.currentSelectedGameObject.GetComponent<TrailColourButton>().GetUnlockStatus())
        {
            currentTrailColour = colourTag;
            ClosePanel();
            optionsControl.customiseBallPanelControl.trailColorButton.image.color = ColorManager.GetColor((Colors)currentTrailColour);
            optionsControl.customiseBallPanelControl.trailImage.color = ColorManager.GetColor((Colors)currentTrailColour);
            PlayerPrefs.SetInt("TrailColor", currentTrailColour);

            // The RandomTextPro label is shown only for colour 0.
            if (currentTrailColour != 0)
            {
                trailText.SetActive(false);
            } else
            {
                trailText.SetActive(true);
            }

            optionsControl.customiseBallPanelControl.CurrentTrailColor = currentTrailColour;
        }
        else
        {
            if (GameSparks.Core.GS.Authenticated)
            {
                PopUpManager.instance.ShowShopPopUp(ItemType.TrailColourItem, colourTag, EventSystem.current.currentSelectedGameObject);
            } else
            {
                PopUpManager.instance.ShowPopUp(PopUpType.NoConnectionPopUp);
            }
        }
    }

    public void OpenPanel()
    {
        gameObject.SetActive(true);
        optionsControl.customiseBallPanelControl.gameObject.SetActive(false);

        new GameSparks.Api.Requests.AccountDetailsRequest().Send((response) =>
        {
            if (!response.HasErrors)
            {
                goods = response.VirtualGoods;

                for (int i = 0; i < trailColourButtons.Length; i++)
                {
                    trailColourButtons[i].GetComponent<TrailColourButton>().CheckItemOwned(goods);
                }
            }
        });

        // Admin unlocking runs before the account reply arrives; that reply can only unlock more
        // buttons and never relocks them.
        if (UtilityControl.instance.enableAdminMode)
        {
            for (int i = 0; i < trailColourButtons.Length; i++)
            {
                trailColourButtons[i].GetComponent<TrailColourButton>().UnlockColour();
            }
        }
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
        optionsControl.customiseBallPanelControl.gameObject.SetActive(true);
    }
}
