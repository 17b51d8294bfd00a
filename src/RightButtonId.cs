/// <summary>
/// Fixed button ids, with Gourmet used as the base added to gourmet config ids.
/// </summary>
public class RightButtonId
{
    public const int Rank = 1;
    public const int TimeProp = 2;
    public const int VIP = 3;
    public const int Turntable = 4;
    public const int Gourmet = 1000;
}
