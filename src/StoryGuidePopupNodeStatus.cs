/// <summary>
/// Four popup node states; a new field reads as the Prepare member.
/// </summary>
public enum StoryGuidePopupNodeStatus
{
    StoryGuidePopupNodeStatusPrepare = 0,
    StoryGuidePopupNodeStatusRun,
    StoryGuidePopupNodeStatusStay,
    StoryGuidePopupNodeStatusOver,
}
