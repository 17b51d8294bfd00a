/// <summary>
/// One selectable language: FileName is its code, Title the key of its display name.
/// </summary>
public class LocalizableConfig
{
    public string FileName;
    public string Title;
}
