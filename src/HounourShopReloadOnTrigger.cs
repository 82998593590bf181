/*
 * Sets Triggered on every check, so the inherited popup show and hide notifications and the honour
 * shop reload notification all fire it.
 */
using QuavoLin.NotificationCenter;

public class HounourShopReloadOnTrigger: PopupWindowOnTrigger
{
    public HounourShopReloadOnTrigger() : base(){
        NotificationCenter.Default.Register("HonourShopReloadGuideCheckNotification", this, delegate(NotificationMessage msg) {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger(){
        this.Triggered = true;
    }
}
