/// <summary>
/// Six static string values for left and right up, down and middle positions, with mixed
/// NPCLocation and NPCPosition prefixes.
/// </summary>
public class NPCLocation
{
    public static string NPCLocationLeftUp = "leftup";
    public static string NPCPositionLeftDown = "leftdown";
    public static string NPCPositionLeftMiddle = "leftmiddle";
    public static string NPCLocationRightUp = "rightup";
    public static string NPCPositionRightDown = "rightdown";
    public static string NPCPositionRightMiddle = "rightmiddle";
}
