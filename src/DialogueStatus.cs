/// <summary>
/// Dialogue lifecycle: appearing, appeared, standby, disappearing, disappeared.
/// </summary>
public enum DialogueStatus
{
    None = 0,
    Appear,
    AppearEnd,
    Standby,
    Disappear,
    DisappearEnd,
}
