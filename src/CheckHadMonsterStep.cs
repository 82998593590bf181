/// <summary>
/// 检测是否存怪物，如果存在就记录实例
/// </summary>
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

public class CheckHadMonsterStep : NPCGuideStep {
    public CheckHadMonsterStep() : base() {

    }


    public override void StepPrepare() {
        base.StepPrepare();
        int monsterId = this.GuideData.TriggerConfig.intValue("monsterId",0);
        // Looks up every monster instance of the trigger's monsterId. An empty list ends the step.
        List<MonsterInstanceData> instanceData = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.GetMonsterInstanceWithMonsterId(monsterId);
        if(instanceData.Count == 0) {
            this.StepEnd();
            return;
        }
        MonsterInstanceData data = instanceData.objectValue(0);
        // Only the first instance is recorded. It is stored through the indexer, so other
        // ExtraData entries survive, and CheckMonsterUpgradeLevelStep reads this instanceId later.
        this.GuideData.ExtraData["instanceId"] = data.instanceId;
        this.StepComplete();
    }
}
