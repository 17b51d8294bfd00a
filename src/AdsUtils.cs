public static class AdsUtils
{
    // True while an ad is on screen.
    public static bool PlayAds;
}
