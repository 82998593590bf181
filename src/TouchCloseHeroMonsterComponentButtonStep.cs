/*
 * Points gestures at the close button of the top HeroMonsterComponentWindow and ends the guide if
 * that window is absent.
 */
using FairyGUI;
public class TouchCloseHeroMonsterComponentButtonStep : NPCGuideStep {
    public TouchCloseHeroMonsterComponentButtonStep() {
    }

    public override void StepProcess(){
        base.StepProcess();
        var window = this.GetTopWindow<HeroMonsterComponentWindow>();
        if(window == null){
            StepEnd();
            return;
        }

        GObject button = window.MainNode.m_closeButton;
        SetGestures(button,button);
    }

}
