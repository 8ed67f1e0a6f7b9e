/// <summary>
/// Game states: Playing, Paused and GameOver, valued 0 to 2.
/// </summary>
public enum GameStatus
{
    Playing,
    Paused,
    GameOver
}
