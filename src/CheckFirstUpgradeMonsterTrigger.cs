/*
 * For the first team monster of the configured model type that is not at max level, looks for a
 * level-1 monster of the configured grade to feed it, and fires when gold covers that feed's cost.
 * The chosen pair goes to GuideData.ExtraData for later steps.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using UnityEngine;

/// <summary>
/// 检查第一次升级怪物时触发的触发器
/// </summary>
public class CheckFirstUpgradeMonsterTrigger : GuideTrigger
{
    public CheckFirstUpgradeMonsterTrigger() {
    }

    protected override void CheckTrigger()
    {
        string modelType = DictionaryConvert.stringValue(GuideData.TriggerConfig, "modelType", null);
        int grade = DictionaryConvert.intValue(GuideData.TriggerConfig, "grade", 0);
        // Both config values are required; a missing grade reads as 0 and stops the trigger.
        if (modelType == null || grade == 0) {
            Triggered = false;
            return;
        }
        MonsterInstanceData hostData = BattlePrepareDataHandler.Instance.GetFirstTeamMonsterDataNotMaxLevel(modelType);
        if (hostData == null) {
            Triggered = false;
            return;
        }
        List<MonsterInstanceData> monsterList = MonsterDataHandler.Instance.GetMonsterInstanceListWithAddExp(hostData.instanceId, false, false);
        MonsterInstanceData monsterData = null;
        // Takes the first match in list order: with level-1 grades 2, 3, 3 and grade 3 configured,
        // the entry at index 1 is chosen.
        for(int i = 0; i < monsterList.Count; i++) {
            MonsterInstanceData item = monsterList[i];
            if (item.level == 1 && item.grade == grade) {
                monsterData = item;
                break;
            }
        }
        if (monsterData == null) {
            Triggered = false;
            return;
        }
        int costGold = monsterData.costGold;
        int resourceGold = ResourceDataHandler.Instance.GetGoldCount();
        if (resourceGold < costGold) {
            Triggered = false;
            return;
        }
        Triggered = true;

        GuideData.ExtraData.Clear();
        GuideData.ExtraData.Add("eat_instanceId", monsterData.instanceId);
        GuideData.ExtraData.Add("instanceId", hostData.instanceId);
    }
}
