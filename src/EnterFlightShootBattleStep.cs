/*
 * Points gestures at the squad node's go button in the top FlightShootStartWindow and ends the
 * guide if that window is absent. The battle-touch notification hides the gesture, but only while
 * this step is the one being guided.
 */
using FairyGUI;
using FairyGUI;
public class EnterFlightShootBattleStep : NPCGuideStep {

     public EnterFlightShootBattleStep() {
        QuavoLin.NotificationCenter.NotificationCenter.Default.Register("GuideStepInTouchFlightShootInBattleNotification",this,(msg)=>{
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
        var window = this.GetTopWindow<FlightShootStartWindow>();
        if(window == null){
            StepEnd();
            return;
        }

        GObject button = window.MainNode.m_squadNode.m_goBtn;
        SetGestures(button,button);
    }

}
