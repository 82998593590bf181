/*
 * Rechecks on popup show or hide. It fires when PopupDataHandler's top window is a
 * PVPShipAttackWindow that is not in revenge mode.
 */
using QuavoLin.NotificationCenter;

public class SurprisePopupWindowOnTrigger: GuideTrigger
{
    public SurprisePopupWindowOnTrigger() : base(){
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger(){

        PVPShipAttackWindow window = PopupDataHandler.Instance.GetTopWindow() as PVPShipAttackWindow;
        // Any other top window, or none, clears the trigger.
        if (window == null) {
            Triggered = false;
            return;
        }

        Triggered = !window.IsRevenge;
    }
}
