/// <summary>
/// Ends the step unless the ship dash window is on top; otherwise it points the gesture at that
/// window's play button.
/// </summary>
public class StartShipDashStep : NPCGuideStep
{
    public StartShipDashStep()
    {
    }

    public override void StepProcess()
    {
        base.StepProcess();
        ShipDashWindow win = this.GetTopWindow<ShipDashWindow>();
        if (win == null)
        {
            this.StepEnd();
            return;
        }
        FairyGUI.GObject startButton = win.MainNode.m_playButton;
        this.SetGestures(startButton, startButton);
    }
}
