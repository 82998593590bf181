/// <summary>
/// String constants for stage types, each a lowercase string.
/// </summary>
public static class StageType
{
    public static readonly string Normal = "normal";
    public static readonly string Event = "event";
    public static readonly string Try = "try";
    public static readonly string Guide = "guide";
}
