/// <summary>
/// Same members and numbers as NPCGuideStepStatus, plus End = 8.
/// </summary>
public enum NPCTextStepStatus
{
    None = 0,
    ShowInPrepare,
    ShowIn,
    ShowTextPrepare,
    ShowText,
    ShowTextEnd,
    ShowOutPrepare,
    ShowOut,
    End,
}
