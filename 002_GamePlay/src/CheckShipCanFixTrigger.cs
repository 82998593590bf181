using System.Collections.Generic;

/// <summary>
/// Triggers when a part of the current spaceship is broken and can be fixed.
/// </summary>
public class CheckShipCanFixTrigger : GuideTrigger
{
    protected override void CheckTrigger()
    {
        SpaceShipData data = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();

        Triggered = data.CanFixPart != null;
    }
}
