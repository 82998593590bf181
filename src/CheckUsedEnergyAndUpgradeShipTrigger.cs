/*
 * Fires when no map option is open, the area map is on top, energy is exactly zero, the current
 * area matches the configured areaId, and the current ship has a part that can be levelled. That
 * part's id goes to the guide in ExtraData. It rechecks on popup show and hide and when a guide
 * step waits for the explore reward animation.
 */
using QuavoLin.NotificationCenter;

public class CheckUsedEnergyAndUpgradeShipTrigger: GuideTrigger
{
    public CheckUsedEnergyAndUpgradeShipTrigger() : base(){
        NotificationCenter.Default.Register("GuideStepInWaitExploreRewardAnimationNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger(){
        bool back = PopupDataHandler.Instance.CheckMapOptionNone();

        if (!back) {
            Triggered = false;
            return;
        }

        AreaMapWindow topWindow = FairyGUI.GRoot.inst.GetTopWindow() as AreaMapWindow;

        if (topWindow == null) {
            Triggered = false;
            return;
        }

        int energy = ResourceDataHandler.Instance.GetResourceCount("energy");

        // Only exactly zero energy passes; any remaining energy stops the trigger.
        if (energy != 0) {
            Triggered = false;
            return;
        }

        bool arrive = this.CheckAreaIdEQ();
        if (!arrive) {
            Triggered = false;
            return;
        }

        SpaceShipData spaceShipData = SpaceShipDataHandler.Instance.GetCurrentSpaceShipData();
        // A null part means nothing on the current ship can be levelled, so the guide has no
        // target.
        SpaceShipPartData part = spaceShipData.CanUpgradeLevelPart;

        if (part == null) {
            Triggered = false;
            return;
        }

        Triggered = true;
        // Clearing first leaves partId as the only entry.
        this.GuideData.ExtraData.Clear();
        this.GuideData.ExtraData.Add("partId", part.PartId);
    }
}
