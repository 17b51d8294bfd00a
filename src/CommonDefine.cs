/// <summary>
/// Shared names of three sound clips, so callers spell them alike.
/// </summary>
public static class CommonDefine
{
    public const string FoodMergeSFX = "FoodMerge";
    public const string FoodOutputSFX = "FoodOutput";
    public const string ShopBGMSFX = "ShopBGM";
}
