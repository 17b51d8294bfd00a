/*
 * reload keeps the dictionary it is given as parameters, which stays null until the first call.
 */
using System.Collections.Generic;

public class URLSchemeDecoder
{
    public Dictionary<string, object> parameters { get; private set; }

    public void reload(Dictionary<string, object> dic)
    {
        parameters = dic;
    }
}
