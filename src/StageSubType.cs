/// <summary>
/// String constants for stage sub types; Monster's value is "monsterEvent", not its field name.
/// </summary>
public static class StageSubType
{
    public static readonly string Normal = "normal";
    public static readonly string Dash = "dash";
    public static readonly string King = "king";
    public static readonly string Monster = "monsterEvent";
    public static readonly string Hero = "hero";
    public static readonly string Guide = "guide";
}
