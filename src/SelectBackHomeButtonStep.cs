/*
 * Points gestures at the home button of the top GameOverPVEWindow, with the whole window as the
 * second target, and ends the guide without it.
 */
using FairyGUI;
public class SelectBackHomeButtonStep : NPCGuideStep {
    public SelectBackHomeButtonStep() {
    }

   
    public override void StepProcess(){
        base.StepProcess();
        var window = this.GetTopWindow<GameOverPVEWindow>();
        if(window == null){
            StepEnd();
            return;
        }

        GObject button = window.MainNode.m_homeButton;
        SetGestures(button,window);
    }
}
