/// <summary>
/// Plain holders for a Facebook friend and a request, plus a helper that reads a user's picture URL
/// from a nested Graph API dictionary.
/// </summary>
public class FacebookFriendData
{
    public string Id;
    public string Name;
    public string PictureUrl;
}

public class FacebookRequestData
{
}

public static class GraphUtil
{
    /// <summary>
    /// Reads picture.data.url of a Graph user; null when absent.
    /// </summary>
    public static string DeserializePictureURL(System.Collections.Generic.Dictionary<string, object> data)
    {
        // A missing level gives null, and a lookup on a null dictionary also gives its default, so
        // absence at any depth ends in null.
        var picture = DictionaryConvert.dictionaryValue(data, "picture", null);
        var pictureData = DictionaryConvert.dictionaryValue(picture, "data", null);
        return DictionaryConvert.stringValue(pictureData, "url", (string)null);
    }
}
