/// <summary>
/// 获取首发队伍中未满级伙伴的ID和等级
/// </summary>
using UnityEngine;using System.Collections;
using System.Collections.Generic;
using FairyGUI;

public class GetUpgradeHeroIdStep : NPCGuideStep {
    public GetUpgradeHeroIdStep() : base() {

    }


    public override void StepPrepare() {
        base.StepPrepare();

        string modelType = this.GuideData.TriggerConfig.stringValue("modelType",null);
        // The trigger's modelType selects which first-team hero below max level is picked. If
        // there is none, the step ends.
        EduHeroData heroData = DataHandler<BattlePrepareDataHandler, Dictionary<string, object>>.Instance.GetFirstTeamHeroDataNotMaxLevel(modelType);
        if(heroData == null) {
            this.StepEnd();
            return;
        }
        // Clearing first leaves exactly heroId and level in ExtraData for the hero check steps
        // that follow.
        this.GuideData.ExtraData.Clear();
        this.GuideData.ExtraData.Add("heroId",heroData.heroId);
        this.GuideData.ExtraData.Add("level",heroData.level);
        this.StepComplete();
    }
}
