/*
 * Decides whether a guide continues for one hero. It reads the heroId that an earlier step left in
 * the shared ExtraData and ends if the hero handler has no data for it. Otherwise it completes
 * only when the handler reports that the hero can upgrade.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;

public class CheckCanUpgradeHeroStep : NPCGuideStep {
    public CheckCanUpgradeHeroStep() : base() {
        
    }

    public override void StepPrepare() {
        base.StepPrepare();
        int heroId = this.GuideData.ExtraData.intValue("heroId",0);
        EduHeroData heroData = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroData(heroId);
        if(heroData == null) {
            this.StepEnd();
            return;
        }
        bool canUpgrade = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.CheckHeroCanUpgradeWithOnly(heroId);//检测是否只能升级的这个
        if(canUpgrade) {
            this.StepComplete();
        } else {
            this.StepEnd();
        }
    }
}
