/// <summary>
/// Shared constant for the none value, written as the string none.
/// </summary>
public static class ControllerDefine
{
    public const string None = "none";
}
