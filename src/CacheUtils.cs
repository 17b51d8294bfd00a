public static class CacheUtils
{
    /// <summary>
    /// URLs starting with this are FairyGUI package items; others are files.
    /// </summary>
    public const string URL_PREFIX = "ui://";
}
