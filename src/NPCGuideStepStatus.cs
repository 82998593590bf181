/// <summary>
/// NPC guide phases, with each show step preceded by its own Prepare member.
/// </summary>
public enum NPCGuideStepStatus
{
    None = 0,
    ShowInPrepare,
    ShowIn,
    ShowTextPrepare,
    ShowText,
    ShowTextEnd,
    ShowOutPrepare,
    ShowOut,
}
