/*
 * Freezes time and shows the pause pop-up whenever the app loses focus. On regaining focus it
 * restores normal time, but only if no pop-up is open. Unlike GameStatusManager, it pauses
 * regardless of game status.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour
{

    private void OnApplicationFocus(bool inFocus)
    {
        if (!inFocus)
        {
            PauseGame();
        } else if (!PopUpManager.instance.popUpOpen)
        {
            ResumeGame();
        }
    }

    private void PauseGame()
    {
        Time.timeScale = 0;
        PopUpManager.instance.ShowPopUp(PopUpType.PausePopUp);
    }

    private void ResumeGame()
    {
        Time.timeScale = 1;
    }
}
