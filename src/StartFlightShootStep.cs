/*
 * Points gestures at the open button of the my-challenge node in the top FlightShootWindow and
 * ends the guide if that window is absent. The hide-gestures notification hides the gesture only
 * while this step is current.
 */
using FairyGUI;
public class StartFlightShootStep : NPCGuideStep {
    public StartFlightShootStep() {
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
        var window = this.GetTopWindow<FlightShootWindow>();
        if(window == null){
            StepEnd();
            return;
        }

        GObject button = window.MainNode.m_myChallengeNode.m_openBtn;
        SetGestures(button,button);
    }

}
