/// <summary>
/// Item kinds: Ball is 0 and TrailColourItem is 1.
/// </summary>
public enum ItemType
{
    Ball,
    TrailColourItem
}
