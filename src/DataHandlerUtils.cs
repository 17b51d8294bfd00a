/// <summary>
/// Empty in the main city; the event city's name there, which prefixes per-city tables and configs.
/// </summary>
public static class DataHandlerUtils
{
    public static string ExtraPrefix = string.Empty;
}
