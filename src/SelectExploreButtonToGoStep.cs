/*
 * Points gestures at the battle button on the edu main view, passing the view itself as the second
 * target, and ends the guide without it.
 */
using FairyGUI;
public class SelectExploreButtonToGoStep : NPCGuideStep {
    public SelectExploreButtonToGoStep() {
    }

    public override void StepProcess(){
        base.StepProcess();
        var mainView = GetEduMain();
        if(mainView == null){
            StepEnd();
            return;
        }

        GObject gObject =  mainView.m_battleButton;
        SetGestures(gObject,mainView);
    }

}
