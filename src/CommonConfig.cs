/*
 * Fixed build settings and addresses. Every web address is built from the single LocalHost base,
 * and IsProduction and GetChannel return fixed values.
 */
using UnityEngine;

public static class CommonConfig
{
    public const string LocalHost = "http://127.0.0.1:18080/";

    /// <summary>
    /// The three test switches start off, and DataHandlerCanUseTimer starts on.
    /// </summary>
    public static bool supportTestTool = false;
    public static bool canSkipGuide = false;
    public static bool canShowFPS = false;
    public static bool DataHandlerCanUseTimer = true;

    public static string SocialType = "facebook";
    public static string Device = "ANDROID";
    public static string MobileRegionJson = "[]";
    /// <summary>
    /// TimeZone starts at 0, and MobileRegionJson starts as an empty JSON array.
    /// </summary>
    public static int TimeZone = 0;

    /// <summary>
    /// Null until InitServerUrl runs, which sets it to LocalHost.
    /// </summary>
    public static string ServerUrl;
    public static string AvatarUrl = LocalHost + "avatar/";
    public static string GamePrivacyPolicyUrl = LocalHost + "privacy";
    public static string GameFacebookWebUrl = LocalHost + "facebook";
    public static string SupportEmail = "support@localhost";

    public static string GetIPInfoURL
    {
        get { return LocalHost + "ipinfo"; }
    }

    public static bool IsProduction()
    {
        return true;
    }

    public static void InitServerUrl()
    {
        ServerUrl = LocalHost;
    }

    public static string GetAppUrl()
    {
        return LocalHost + "app";
    }

    public static string GetReviewUrl()
    {
        return LocalHost + "review";
    }

    public static string GetChannel()
    {
        return "GooglePlay";
    }
}
