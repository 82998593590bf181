/*
 * Points gestures at the monster info node of the first team in the top FlightShootStartWindow's
 * squad and ends the guide if the window is absent.
 */
using FairyGUI;

public class TouchFlightShootPrepareMonsterStep : NPCGuideStep {

    public TouchFlightShootPrepareMonsterStep() {
    }

    public override void StepProcess(){
        base.StepProcess();
        var window = this.GetTopWindow<FlightShootStartWindow>();
        if(window == null){
            StepEnd();
            return;
        }

        GObject button = window.MainNode.m_squadNode.m_team1Node.m_monsterNodeInfo;
        SetGestures(button,button);
    }

}
