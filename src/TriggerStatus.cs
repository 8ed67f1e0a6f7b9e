/// <summary>
/// Ball side; Both covers the middle band and a missing ball.
/// </summary>
public enum TriggerStatus
{
    Left,
    Right,
    Both
}
