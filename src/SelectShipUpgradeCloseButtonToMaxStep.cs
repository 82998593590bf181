/*
 * Points gestures at the close button of the top SpaceShipWindow, with the window as the second
 * target, and ends the guide if it is absent.
 */
using FairyGUI;

public class SelectShipUpgradeCloseButtonToMaxStep : NPCGuideStep {

    public SelectShipUpgradeCloseButtonToMaxStep() {
    }

    public override void StepProcess(){
        base.StepProcess();
        var window = this.GetTopWindow<SpaceShipWindow>();
        if(window==null){
            StepEnd();
            return;
        }

        GObject saleBtn = window.MainNode.m_closeButton;
        SetGestures(saleBtn,window);
    }
   


}
