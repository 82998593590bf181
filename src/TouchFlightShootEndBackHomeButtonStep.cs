/*
 * Points gestures at the home button of the top FlightShootEndWindow and ends the guide if that
 * window is absent. The hide-gestures notification hides the gesture only while this step is
 * current.
 */
using FairyGUI;
public class TouchFlightShootEndBackHomeButtonStep : NPCGuideStep {

     public TouchFlightShootEndBackHomeButtonStep() {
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
        var window = this.GetTopWindow<FlightShootEndWindow>();
        if(window == null){
            StepEnd();
            return;
        }

        GObject button = window.MainNode.m_homeButton;
        SetGestures(button,button);
    }

}
