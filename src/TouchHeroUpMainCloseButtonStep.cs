/*
 * Points gestures at the inner node's close button in the top HeroUpMainWindow and ends the guide
 * if that window is absent.
 */
using FairyGUI;
public class TouchHeroUpMainCloseButtonStep : NPCGuideStep {
    public TouchHeroUpMainCloseButtonStep() {
    }

    public override void StepProcess(){
        base.StepProcess();
        var window = this.GetTopWindow<HeroUpMainWindow>();
        if(window == null){
            StepEnd();
            return;
        }

        GObject button = window.MainNode.m_node.m_closeButton;
        SetGestures(button,button);
    }

}
