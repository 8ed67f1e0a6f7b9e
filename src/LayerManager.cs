/// <summary>
/// Names the Unity layer indices for walls, the player and the controller, so code can use them by
/// name.
/// </summary>
public class LayerManager
{
    public const int Wall = 8;
    public const int Player = 12;
    public const int Controller = 13;
}
