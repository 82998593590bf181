/*
 * Points gestures at the cost button of a ship part's upgrade item in the top SpaceShipWindow,
 * using the part id from "partId" in the guide's extra data. The guide ends if the window, id or
 * item is missing, if the part can neither upgrade nor be fixed, or if the item's upgrade button
 * is unusable.
 */
using FairyGUI;
public class SelectShipUpgradeButtonSpacePopupStep : NPCGuideStep {
    public SelectShipUpgradeButtonSpacePopupStep() {
    }

   
    public override void StepProcess(){
        base.StepProcess();
        var window = this.GetTopWindow<SpaceShipWindow>();
        if(window==null){
            StepEnd();
            return;
        }
        int partId = DictionaryConvert.intValue(GuideData.ExtraData,"partId",0);
        if(partId==0){
            StepEnd();
            return;
        }

        SpaceShipData spaceShipData=DataHandler<SpaceShipDataHandler,System.Collections.Generic.Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
        SpaceShipPartData spaceShipPartData = spaceShipData.GetPartData(partId);  
        // Continues when either check passes; only both failing ends the guide.
        if(!spaceShipPartData.canUpgrade() && !spaceShipPartData.canFix(null)){
            StepEnd();
            return;
        }
        var cell = window.SpaceShipPartListNode.GetUpgradePartItem(partId);
        if(cell==null){
            StepEnd();
            return;
        }

        if(!cell.CanUpgradeButton()){
            StepEnd();
            return;
        }

        GObject button = cell.m_costBtn;
        SetGestures(button,window);
    }
}
