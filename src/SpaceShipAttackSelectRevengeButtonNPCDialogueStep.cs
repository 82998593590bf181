/*
 * Each time an entry is about to show in, points the gesture at the revenge button of the top ship
 * attack window, or ends the step if that window is missing.
 */
using Desc_Base;
public class SpaceShipAttackSelectRevengeButtonNPCDialogueStep : NPCGuideStep
{

    public SpaceShipAttackSelectRevengeButtonNPCDialogueStep()
    {

    }

    public override void ShowInPrepareEvent()
    {
        base.ShowInPrepareEvent();
        PVPShipAttackWindow win = this.GetTopWindow<PVPShipAttackWindow>();
        if(win == null)
        {
            this.StepEnd();
            return;
        }
        FairyGUI.GObject reBtn = win.MainNode.m_revengeButton;
        this.SetGestures(reBtn, reBtn);
    }
}
