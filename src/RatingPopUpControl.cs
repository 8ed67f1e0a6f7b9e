/*
 * Shows a rate-the-game prompt. Accepting opens the Android store listing for this app's
 * identifier; cancelling does not. Both buttons log a "Rated Game on Store" analytics event with a
 * Skipped flag, then close through the overridden DestroyPopUp. Outside debug builds, closing
 * stores the "RatedGame" flag in PlayerPrefs whichever button was pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class RatingPopUpControl : PopUpControl
{
    public void OpenStorePage()
    {
        string link = "market://details?id=" + Application.identifier;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                Application.OpenURL(link);
                break;
            case RuntimePlatform.IPhonePlayer:
                break;
            default:
                // On platforms other than Android and iPhone, the link is only logged.
                Debug.Log(link);
                break;
        }

        if (!Debug.isDebugBuild)
            Analytics.CustomEvent("Rated Game on Store", new Dictionary<string, object>
            {
                { "Skipped", false }
            });

        DestroyPopUp();
    }

    public void CancelRating()
    {
        if (!Debug.isDebugBuild)
            Analytics.CustomEvent("Rated Game on Store", new Dictionary<string, object>
            {
                { "Skipped", true }
            });

        DestroyPopUp();
    }

    public override void DestroyPopUp()
    {
        if (!Debug.isDebugBuild)
            PlayerPrefs.SetInt("RatedGame", Constants.fullIntTrue);

        base.DestroyPopUp();
    }
}
