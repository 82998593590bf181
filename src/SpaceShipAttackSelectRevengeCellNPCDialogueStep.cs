/*
 * Each time an entry is about to show in, asks the top friends-and-revenge window for its attack
 * item and points the gesture at that item's attack button. The step ends if the window is not on
 * top or returns no item.
 */
using Desc_Base;
public class SpaceShipAttackSelectRevengeCellNPCDialogueStep : NPCGuideStep
{
   
    public SpaceShipAttackSelectRevengeCellNPCDialogueStep()
    {

    }

    public override void ShowInPrepareEvent()
    {
        base.ShowInPrepareEvent();
        FriendsAndRevengeWindow win = this.GetTopWindow<FriendsAndRevengeWindow>();
        if (win == null)
        {
            this.StepEnd();
            return;
        }
        Desc_SpaceShipBattle.ShipAttackItemNode itemNode = win.GetAttackItenNode();
        if(itemNode == null)
        {
           this.StepEnd();
            return;
        }
        
        FairyGUI.GObject iconNode = itemNode.m_attackButton;
        this.SetGestures(iconNode, iconNode);
    }
}
