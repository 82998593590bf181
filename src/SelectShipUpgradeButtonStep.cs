/*
 * Points gestures at one ship-node button on the edu main view, chosen by the status controller's
 * page, with the button as its own second target.
 */
using FairyGUI;
public class SelectShipUpgradeButtonStep : NPCGuideStep {
    public SelectShipUpgradeButtonStep() {
    }

   
    public override void StepProcess(){
        base.StepProcess();
        var mainView = GetEduMain();
        if(mainView == null){
            StepEnd();
            return;
        }
        var shipNode = mainView.m_spaceShipNode as Desc_EduMain.SpaceShipEduNode;

        GObject button=null;
        // "NoProduce" picks the no-production button, "HasProduce" the upgrade button, and any
        // other page the attire upgrade button.
        if(shipNode.m_status.selectedPage.Equals("NoProduce")){
            button = mainView.m_spaceShipNode.m_noProductionButton;
        }else if(shipNode.m_status.selectedPage.Equals("HasProduce")){
            button = mainView.m_spaceShipNode.m_upgradeButton;
        }else{
            button = mainView.m_spaceShipNode.m_attireUpgradeButton;
        }
        
        SetGestures(button,button);
    }
}
