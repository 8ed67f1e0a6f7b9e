using UnityEngine;

public class GameModePopUpControl : PopUpControl
{
    //the pop-up is closed first, so PopUpManager.popUpOpen is false in the next scene
    public void PlayNormal()
    {
        DestroyPopUp();
        UtilityControl.instance.currentGameMode = GameMode.Normal;
        UtilityControl.instance.LoadScene("game");
    }

    //survival asks the server first, as a survival restart does
    public void PlaySurvival()
    {
        DestroyPopUp();
        UtilityControl.instance.currentGameMode = GameMode.Survival;
        GameUICanvasController.RestartSurvival();
    }
}
