/// <summary>
/// Match state as sent in "status".
/// </summary>
public enum DailyPVPServerStatus
{
    Playing = 1,
    Ending = 2,
    Ended = 3,
}
