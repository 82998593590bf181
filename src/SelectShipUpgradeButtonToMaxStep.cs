/*
 * Picks a ship-node button on the edu main view by status page ("NoProduce", "HasProduce", else
 * attire upgrade) and points gestures at it with the main view as second target; ends the guide
 * without the view.
 */
using FairyGUI;
public class SelectShipUpgradeButtonToMaxStep : NPCGuideStep {
    public SelectShipUpgradeButtonToMaxStep() {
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
        if(shipNode.m_status.selectedPage.Equals("NoProduce")){
            button = mainView.m_spaceShipNode.m_noProductionButton;
        }else if(shipNode.m_status.selectedPage.Equals("HasProduce")){
            button = mainView.m_spaceShipNode.m_upgradeButton;
        }else{
            button = mainView.m_spaceShipNode.m_attireUpgradeButton;
        }
        
        SetGestures(button,mainView);
    }

  
}
