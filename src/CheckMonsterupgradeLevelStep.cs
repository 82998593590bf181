/*
 * Checks the monster's level only when the monster upgrade notification arrives, not on prepare,
 * comparing the instance's level with the level stored in ExtraData. The handler is registered in
 * the constructor, so it fires for every instance. IsGuidingStep and the _complete flag make sure
 * only the active, unfinished step acts on it.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;
using QuavoLin.NotificationCenter;

public class CheckMonsterUpgradeLevelStep : NPCGuideStep {
    /// <summary>
    /// Both StepComplete and StepEnd set this, so any later notifications are ignored.
    /// </summary>
    private bool _complete;

    public CheckMonsterUpgradeLevelStep() : base() {
        this._complete = false;
        NotificationCenter.Default.Register("MonsterUpgradeLevelEndNotification",this,(NotificationMessage msg) => {
            CheckMonsterLevel();
        });
    }

    private void CheckMonsterLevel() {
        if(this._complete) {
            return;
        }
        bool isGuidingStep = this.IsGuidingStep();
        if(!isGuidingStep) {
            return;
        }

        int instanceId = this.GuideData.ExtraData.intValue("instanceId",0);
        int checkLevel = this.GuideData.ExtraData.intValue("level",0);
        if(instanceId == 0 || checkLevel == 0) {
            this.StepEnd();
            return;
        }

        MonsterInstanceData instanceData = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.GetMonsterInstanceData(instanceId);
        // The comparison is strictly greater: with a stored level of 3, level 4 completes the step
        // but level 3 ends it.
        if(instanceData.level > checkLevel) {
            this.StepComplete();
        } else {
            this.StepEnd();
        }
    }
    
    public override void StepComplete() {
        this._complete = true;
        base.StepComplete();
    }

    public override void StepEnd() {
        this._complete = true;
        base.StepEnd();
    }
}
