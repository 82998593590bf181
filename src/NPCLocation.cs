/// <summary>
/// Location values for text entries; both right variants use the second NPC node.
/// </summary>
public class NPCLocation
{
    public NPCLocation()
    {
    }

    public static string NPCLocationLeft = "left";
    public static string NPCLocationRight = "right";
    public static string NPCLocationLeftShort = "leftShort";
    public static string NPCLocationRightShort = "rightShort";
}
