/*
 * Points gestures at a production button on the edu main view's ship node and ends the guide if
 * the view or button is missing.
 */
using FairyGUI;
public class SelectSpaceShipProductionStep : NPCGuideStep {
    public SelectSpaceShipProductionStep() {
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
        // Only "HasProduce" selects the production button; every other page selects the attire
        // production button.
        if(shipNode.m_status.selectedPage.Equals("HasProduce")){
            button = mainView.m_spaceShipNode.m_productionButton;
        }else {
            button = mainView.m_spaceShipNode.m_attireProductionButton;
        }
        if(button == null){
            StepEnd();
            return;
        }
       
        SetGestures(button,button);
    }
}
