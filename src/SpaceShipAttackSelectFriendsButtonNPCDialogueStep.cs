/*
 * Each time an entry is about to show in, points the gesture at the friends button of the top ship
 * attack window, or ends the step if that window is not on top.
 */
using Desc_Base;
public class SpaceShipAttackSelectFriendsButtonNPCDialogueStep : NPCGuideStep
{
    public SpaceShipAttackSelectFriendsButtonNPCDialogueStep()
    {

    }

    public override void ShowInPrepareEvent()
    {
        base.ShowInPrepareEvent();
        PVPShipAttackWindow win = this.GetTopWindow<PVPShipAttackWindow>();
        if (win == null)
        {
            this.StepEnd();
            return;
        }
        FairyGUI.GObject fsBtn = win.MainNode.m_friendsButton;
        this.SetGestures(fsBtn, fsBtn);
    }
}
