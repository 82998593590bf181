/// <summary>
/// On the process stage, points gestures at the cost button of the top HeroRelayWindow's inner node
/// and ends the guide without that window.
/// </summary>
public class TouchRelayButtonStep : NPCGuideStep {
    public TouchRelayButtonStep() {
    }

    public override void StepProcess(){
        base.StepProcess();
        var window = this.GetTopWindow<HeroRelayWindow>();
        if(window == null){
            StepEnd();
            return;
        }

        FairyGUI.GObject button = window.MainNode.m_node.m_costButton;
        SetGestures(button,button);
    }

}
