/*
 * Decides whether the ship part named by "partId" in the guide's extra data is at max level. If it
 * is not, the step completes in StepPrepare. If it is, gestures point at the top SpaceShipWindow,
 * and the step waits until a popup show or hide notification finds a SpaceShipWindow topmost. A
 * missing window, id or part ends the guide.
 */
using QuavoLin.NotificationCenter;

public class CheckShipPartIsMaxLevelStep : NPCGuideStep {
    /// <summary>
    /// Set only on the max-level path, so popup notifications are ignored until StepPrepare has
    /// chosen to wait.
    /// </summary>
    private bool _canCheck;
    private bool _complete;
    public CheckShipPartIsMaxLevelStep() {
        NotificationCenter.Default.Register("PopupWindowOnShowNotification",this,(msg)=>{
            CheckCanOperation();
        });
        NotificationCenter.Default.Register("PopupWindowOnHideNotification",this,(msg)=>{
            CheckCanOperation();
        });    
    }

    void CheckCanOperation(){
        if(!_canCheck){
            return;
        }

        if(_complete){
            return;
        }

        bool isGuiding = IsGuidingStep();
        if(isGuiding){
            // The cast yields null when any other window type is on top, so the step keeps
            // waiting.
            var topWin = FairyGUI.GRoot.inst.GetTopWindow() as SpaceShipWindow;
            if(topWin!=null){
                StepComplete();
            }   
        }
    }

    public override void StepPrepare(){
        base.StepPrepare();
        var window = this.GetTopWindow<SpaceShipWindow>();
        if(window == null){
            StepEnd();
            return;
        }

        // 0 is the default for a missing key and ends the guide.
        int partId = DictionaryConvert.intValue(GuideData.ExtraData,"partId",0);
        if(partId==0){
            StepEnd();
            return;
        }
        SpaceShipData spaceShipData=DataHandler<SpaceShipDataHandler,System.Collections.Generic.Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
        SpaceShipPartData spaceShipPartData = spaceShipData.GetPartData(partId);  
        if(spaceShipPartData == null){
            StepEnd();
            return;
        }
        if(spaceShipPartData.IsMaxLevel()){
            _canCheck = true;
            SetGestures(window,window);
        }else{
            StepComplete();
        }

    }

}
