/// <summary>
/// Copies a nonzero nextSpaceShipRewardId from the trigger config into extra data as
/// spaceShipRewardId, then completes the step during preparation.
/// </summary>
public class ChangeSpaceShipRewardStep : NPCGuideStep
{
    public ChangeSpaceShipRewardStep()
    {
    }

    public override void StepPrepare()
    {
        base.StepPrepare();
        int nextRId = DictionaryConvert.intValue(this.GuideData.TriggerConfig, "nextSpaceShipRewardId", 0);
        if (nextRId != 0)
        {
            this.GuideData.ExtraData["spaceShipRewardId"] = nextRId;
        }
        this.StepComplete();
    }
}
