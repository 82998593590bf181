/*
 * After each text finishes typing, blocks touches on the guide layer and points the gesture at the
 * revenge button of the top ship attack window, or ends the step if it is missing.
 */
using Desc_Base;
public class SpaceShipAttackSelectRevengeButton2NPCDialogueStep : NPCGuideStep
{

    public SpaceShipAttackSelectRevengeButton2NPCDialogueStep()
    {

    }

    public override void ShowTextEndEvent()
    {
        base.ShowTextEndEvent();
        PVPShipAttackWindow win = this.GetTopWindow<PVPShipAttackWindow>();
        if (win == null)
        {
            this.StepEnd();
            return;
        }
        GlobalController.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Block);
        FairyGUI.GObject reBtn = win.MainNode.m_revengeButton;
        this.SetGestures(reBtn, reBtn);
    }
}
