/*
 * Unlocks one trail colour button when the player's virtual goods contain that colour's key, which
 * hides its LockImage child.
 */
using UnityEngine;
using TMPro;
using GameSparks.Api.Requests;

public class TrailColourButton : MonoBehaviour {

    public int trailID;

    bool colourUnlocked;

    public void CheckItemOwned(GameSparks.Core.GSData goodsData)
    {
        // The key is the TrailColourItem name followed by the Colors enum name for trailID.
        string currency = ItemType.TrailColourItem.ToString() + (Colors)trailID;
        if (goodsData.GetNumber(currency) != null)
        {
            UnlockColour();
        }
    }

    public bool GetUnlockStatus()
    {
        return colourUnlocked;
    }

    public void UnlockColour()
    {
        colourUnlocked = true;
        transform.Find("LockImage").gameObject.SetActive(false);
    }
}
