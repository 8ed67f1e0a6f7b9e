/// <summary>
/// Server configuration choices: Development, Testing and Release.
/// </summary>
public enum GameSparksConfig
{
    Development,
    Testing,
    Release
}
