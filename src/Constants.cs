/// <summary>
/// Shared constant values: one int and two bools.
/// </summary>
public class Constants
{
    public const int fullIntTrue = 1;
    public const bool fullBoolTrue = true;
    public const bool fullBoolFalse = false;
}
