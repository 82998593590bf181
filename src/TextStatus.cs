/// <summary>
/// None = 0, then four text kinds: Start, Undo, Ignore and Save.
/// </summary>
public enum TextStatus
{
    None = 0,
    StartText,
    UndoText,
    IgnoreText,
    SaveText,
}
