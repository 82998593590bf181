using System.Collections.Generic;
using Desc_SpaceShip;

/// <summary>
/// Triggers when the first broken part of the current spaceship, the one SelectFixShipPartButtonStep
/// points at, can be fixed with gold, the repair of the button it points at.
/// </summary>
public class CheckShipCanFixTrigger : GuideTrigger
{
    protected override void CheckTrigger()
    {
        SpaceShipData data = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();

        Triggered = false;
        foreach (SpaceShipPartData part in data.Parts.Values)
        {
            if (part.Status == SpaceShipPartDataStatus.Broken)
            {
                Triggered = part.canFix("cost");
                return;
            }
        }
    }
}
