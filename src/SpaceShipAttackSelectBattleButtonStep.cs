/*
 * Ends the step unless the ship attack window is on top; otherwise it points the gesture at that
 * window's start button when processing starts.
 */
using Desc_Base;
public class SpaceShipAttackSelectBattleButtonStep : NPCGuideStep
{
    public SpaceShipAttackSelectBattleButtonStep()
    {

    }

    public override void StepProcess()
    {
        base.StepProcess();
        PVPShipAttackWindow win = this.GetTopWindow<PVPShipAttackWindow>();
        if (win == null)
        {
            this.StepEnd();
            return;
        }
        FairyGUI.GObject startBtn = win.MainNode.m_startButton;
        this.SetGestures(startBtn, startBtn);
    }
}
