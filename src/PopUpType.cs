/// <summary>
/// Pop-up kinds; reordering or inserting values shifts which prefab each one opens.
/// </summary>
public enum PopUpType
{
    PausePopUp,
    RatingPopUp,
    FirstTimePopUp,
    GameModePopUp,
    NoConnectionPopUp,
    UnavailablePopUp,
    SurvivalAttemptedPopUp,
    SurvivalAttemptedBetaPopUp
}
