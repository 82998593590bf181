/// <summary>
/// Phases of a daily match: none, matching, playing, ending and ended.
/// </summary>
public enum DailyPVPDataStatus
{
    None = 0,
    Matching,
    Playing,
    Ending,
    Ended,
}
