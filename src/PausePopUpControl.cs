/*
 * Closing the pause pop-up also resumes play, restoring the time scale and the game status.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class PausePopUpControl : PopUpControl
{
    public override void DestroyPopUp()
    {
        base.DestroyPopUp();

        Time.timeScale = 1f;
        GameStatusManager.instance.CurrentStatus = GameStatus.Playing;
    }
}
