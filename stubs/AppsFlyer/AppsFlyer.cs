// Stand-in for the AppsFlyer Unity plugin (legacy static API): prints each call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each call only logs a line; unlike the real plugin, no event or setting reaches AppsFlyer's
/// servers.
/// </summary>
public static class AppsFlyer
{
    static void Print(string text) => Debug.Log("[AppsFlyer] " + text);
    public static void setAppsFlyerKey(string key) => Print("key " + key);
    public static void setIsDebug(bool shouldEnable) => Print("debug " + shouldEnable);
    public static void setAppID(string appleAppId) => Print("app id " + appleAppId);
    public static void init(string devKey, string callbackObject) => Print("init " + devKey + " -> " + callbackObject);
    public static void setCollectAndroidID(bool shouldCollect) => Print("collect Android id " + shouldCollect);
    public static void setCollectIMEI(bool shouldCollect) => Print("collect IMEI " + shouldCollect);
    public static void setCustomerUserID(string id) => Print("customer user id " + id);
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
        => Print(eventName + " {" + string.Join(", ", eventValues.Select(kv => kv.Key + "=" + kv.Value)) + "}");
}
