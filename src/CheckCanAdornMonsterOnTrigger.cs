/*
 * Fires the guide for equipping a monster and checks again on every popup show and hide. The
 * configured popup must be on top and the configured monster must be owned. That monster must also
 * not already be in the team for the configured model type. On success, the id of the first owned
 * instance goes into ExtraData.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

/// <summary>
/// 检查是否可以装备怪物触发器
/// </summary>
public class CheckCanAdornMonsterOnTrigger : GuideTrigger
{
    public CheckCanAdornMonsterOnTrigger() {
        NotificationCenter.Default.Register(GuideNotification.PopupWindowOnShowNotification, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
        NotificationCenter.Default.Register(GuideNotification.PopupWindowOnHideNotification, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
    }
    protected override void CheckTrigger()
    {
        string resourceName = DictionaryConvert.stringValue(GuideData.TriggerConfig, "resourceName", null);
        bool isTop = PopupDataHandler.Instance.CheckTopWindow(resourceName);
        if (!isTop) {
            Triggered = false;
            return;
        }
        // 必须在已经获得此怪物的状态下
        int monsterId = DictionaryConvert.intValue(GuideData.TriggerConfig, "monsterId", 0);
        List<MonsterInstanceData> monsterList = MonsterDataHandler.Instance.GetMonsterInstanceWithMonsterId1(monsterId);
        // The list is used twice: an empty list stops the check here, and later its first entry
        // supplies the instance id.
        if (monsterList.Count == 0) {
            Triggered = false;
            return;
        }
        // 主角还能装备怪物
        string modeType = DictionaryConvert.stringValue(GuideData.TriggerConfig, "modelType", null);
        // A non-null result means the monster is already equipped, so there is nothing to teach.
        MonsterInstanceData teamMonsterData = BattlePrepareDataHandler.Instance.GetTeamMonsterDataToMonster(modeType, monsterId);
        if (teamMonsterData != null) {
            Triggered = false;
            return;
        }
        // The first owned instance is passed on to the step as instanceId.
        MonsterInstanceData monsterData = ListConvert.objectValue<MonsterInstanceData>(monsterList, 0);
        // Clearing before adding keeps an earlier instanceId from surviving; Triggered is still
        // set to true if the first entry comes back null, and ExtraData is then left empty.
        GuideData.ExtraData.Clear();
        if (monsterData != null) {
            GuideData.ExtraData.Add("instanceId", monsterData.instanceId);
        }
        Triggered = true;
    }
}
