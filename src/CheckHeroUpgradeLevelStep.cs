/*
 * Branches a guide on a hero's level. It reads heroId and level from ExtraData, which
 * GetUpgradeHeroIdStep fills, and ends on a missing hero or an out-of-range jump index. Otherwise
 * it completes, first moving StepIndex to the configured jump target when the hero is still at or
 * below the stored level.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using System;
using FairyGUI;

public class CheckHeroUpgradeLevelStep : NPCGuideStep {
    public CheckHeroUpgradeLevelStep() : base() {

    }

    public override void StepPrepare() {
        base.StepPrepare();
        int heroId = this.GuideData.ExtraData.intValue("heroId",0);
        int checkLevel = this.GuideData.ExtraData.intValue("level",0);
        if(heroId == 0) {
            this.StepEnd();
            return;
        }
        EduHeroData heroData = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroData(heroId);
        if(heroData == null) {
            this.StepEnd();
            return;
        }

        string handle = Config.stringValue("handle",null);
        int targetIndex = Config.intValue("jumpStepIndex",0) - 1;
        if (handle == null && handle != "jump") {
            this.StepEnd();
            return;
        }
        // For example, jumpStepIndex 5 gives targetIndex 4, while an absent key gives -1 and ends
        // the step here.
        if (targetIndex < 0 || targetIndex > this.GuideData.StepList.Count) {
            this.StepEnd();
            return;
        } 
        if(heroData.level <= checkLevel) {
            //强制跳转
            this.GuideData.StepIndex = targetIndex;
        }
        this.StepComplete();
    }
}
