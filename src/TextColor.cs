/// <summary>
/// Four color names as strings, each value equal to its field name.
/// </summary>
public static class TextColor
{
    public static string Red = "Red";
    public static string Yellow = "Yellow";
    public static string FaintYellow = "FaintYellow";
    public static string Green = "Green";
}
