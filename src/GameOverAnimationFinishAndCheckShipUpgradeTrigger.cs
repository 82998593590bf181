/*
 * Checks only when a guide step waits for the PvE game-over animation. It fires when the named
 * window is on top, both the current area id and the current spaceship id equal the configured
 * areaId, and the ship has an upgradable part. That part's id goes to the guide.
 */
using UnityEngine;
using QuavoLin;
using QuavoLin.NotificationCenter;

public class GameOverAnimationFinishAndCheckShipUpgradeTrigger: GuideTrigger
{
    public GameOverAnimationFinishAndCheckShipUpgradeTrigger() : base(){
        NotificationCenter.Default.Register("GuideStepInWaitGameOverPveAnimationNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger(){
        string name = DictionaryConvert.stringValue(this.GuideData.TriggerConfig, "resourceName", null);
        bool top = PopupDataHandler.Instance.CheckTopWindow(name);
        if (!top) {
            this.Triggered = false;
            return;
        }

        bool arrive = this.CheckAreaIdEQ();
        if (!arrive) {
            this.Triggered = false;
            return;
        }

        int areaId = DictionaryConvert.intValue(this.GuideData.TriggerConfig, "areaId", 0);
        SpaceShipData spaceShipData = SpaceShipDataHandler.Instance.GetCurrentSpaceShipData();

        // The config's areaId is reused here against the ship id; for example, areaId 3 passes
        // only with ship 3.
        if (spaceShipData.SpaceShipId != areaId) {
            this.Triggered = false;
            return;
        }

        SpaceShipPartData part = spaceShipData.CanUpgradeLevelPart;
        if (part == null) {
            this.Triggered = false;
            return;
        }

        Triggered = true;
        // Clearing first leaves partId as the only entry.
        this.GuideData.ExtraData.Clear();
        this.GuideData.ExtraData.Add("partId", part.PartId);
    }
}
