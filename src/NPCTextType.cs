/// <summary>
/// Holds the static NPC text type value "npc".
/// </summary>
public class NPCTextType
{
    public static string NPCTextTypeNPC = "npc";
}
