/// <summary>
/// Layout constants: the 750 by 1334 design size, two iPhone X edge heights and three UI sorting
/// orders.
/// </summary>
public static class ScreenParams
{
    public const float Width = 750f;
    public const float Height = 1334f;
    public const float IphoneXTopHeight = 88f;
    public const float IphoneXBottomHeight = 68f;

    public const int PiggyBankSortingOrder = 1;
    public const int GuideLayerSortingOrder = 99999;
    public const int AdapterIPhoneXSortingOrder = 100003;
}
