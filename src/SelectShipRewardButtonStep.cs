/*
 * Guides the player to a claimable reward in the top SpaceShipRewardPopupWindow. StepPrepare picks
 * the claimable cell, asks the window to move to it, and stores its id as the only ExtraData
 * entry. If the window reports no move, StepProcess shows gestures at once; otherwise they wait
 * for the move-animation-end notification.
 */
using FairyGUI;
using System.Collections.Generic;
public class SelectShipRewardButtonStep : NPCGuideStep {

    /// <summary>
    /// Taken from "hadGo" in the window's reply; true defers gestures to the animation-end
    /// notification.
    /// </summary>
    private bool _hadGo;
    /// <summary>
    /// Once true, the notification handler does nothing; it is set by the direct show in
    /// StepProcess, by completion and by ending.
    /// </summary>
    private bool _isGoto;
    public SelectShipRewardButtonStep() {
        _hadGo = false;
        _isGoto   = false;
        QuavoLin.NotificationCenter.NotificationCenter.Default.Register("SpaceShipRewardMoveAnimationEndNotification",this,(msg)=>{
            CheckShowGestures();
        });
    }

    void CheckShowGestures(){
        if(_isGoto){
            return;
        }
        // Set before the guiding check, so the first notification uses up the handler even if
        // another step is current.
        _isGoto = true;
        bool isGuiding = IsGuidingStep();
        if(isGuiding){
            ShowGestures();
        }
    }

    void ShowGestures(){
        var window = this.GetTopWindow<SpaceShipRewardPopupWindow>();
        if(window==null){
            StepEnd();
            return;
        }

        // Reads back the id StepPrepare stored; 0 means it is missing and ends the guide.
        int spaceShipRewardId = DictionaryConvert.intValue(GuideData.ExtraData,"spaceShipRewardId",0);
        if(spaceShipRewardId==0){
            StepEnd();
            return;
        }
        Desc_SpaceShip.SpaceShipRewardCellNode cell = window.GetSpaceShipRewardCellNode(spaceShipRewardId);
        if(cell == null){
            StepEnd();
            return;
        }
        GObject button = cell.m_rewardNode;
        SetGestures(button,window);
    }

    public override void StepPrepare(){
        base.StepPrepare();
        var window = this.GetTopWindow<SpaceShipRewardPopupWindow>();
        if(window==null){
            StepEnd();
            return;
        }

        Desc_SpaceShip.SpaceShipRewardCellNode cell = window.GetCanSpaceShipRewardCellNode();
        if(cell == null){
            StepEnd();
            return;
        }

        Dictionary<string,object> infoData = window.GuideGotoNode(cell.RewardData.id);
        if(infoData == null){
            StepEnd();
            return;
        }
        _hadGo = DictionaryConvert.boolValue(infoData,"hadGo",false);
        // Clearing drops any previous keys, so ShowGestures sees only this id.
        GuideData.ExtraData.Clear();
        GuideData.ExtraData.Add("spaceShipRewardId",cell.RewardData.id);
    }

    public override void StepProcess(){
        base.StepProcess();
        if(!_hadGo){
            _isGoto = true;
            ShowGestures();
        }
    }

    public override void StepComplete(){
        _isGoto = true;
        base.StepComplete();
    }

    public override void StepEnd(){
        _isGoto = true;
        base.StepEnd();
    }

}
