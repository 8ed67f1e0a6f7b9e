/// <summary>
/// Colour choices: Random is 0, and Red to Violet are 1 to 7.
/// </summary>
public enum Colors
{
    Random,
    Red,
    Orange,
    Yellow,
    Green,
    Blue,
    Indigo,
    Violet
}
