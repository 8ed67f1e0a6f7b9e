/// <summary>
/// The two game modes: Normal is 0 and Survival is 1.
/// </summary>
public enum GameMode
{
    Normal,
    Survival
}
