/// <summary>
/// Guide step states, from None = 0 through Complete = 4.
/// </summary>
public enum GuideStepStatus
{
    None = 0,
    Start,
    Prepare,
    Process,
    Complete,
}
