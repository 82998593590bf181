/*
 * Points gestures at the battle button on the edu main view and ends the guide when the view is
 * missing. The hide-gestures notification removes the gesture, but only while this step is
 * current.
 */
using FairyGUI;
public class SelectExploreButtonStep : NPCGuideStep {
    public SelectExploreButtonStep() {
        QuavoLin.NotificationCenter.NotificationCenter.Default.Register("GuideInHideGesturesNotification",this,(msg)=>{
            HideGesture();
        });
    }

    void HideGesture(){
        bool isGuiding = IsGuidingStep();
        if(!isGuiding){
            return;
        }
        GlobalController.Instance.HideGesture();
    }

    public override void StepProcess(){
        base.StepProcess();
        var mainView = GetEduMain();
        if(mainView == null){
            StepEnd();
            return;
        }

        GObject gObject =  mainView.m_battleButton;

        SetGestures(gObject,gObject);
    }

}
