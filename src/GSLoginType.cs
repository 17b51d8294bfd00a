/// <summary>
/// Login type code for a login the user started.
/// </summary>
public static class GSLoginType
{
    public const int UserInitativeLogin = 1;
}
