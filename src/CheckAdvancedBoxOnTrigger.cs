/*
 * Decides whether the guide for an advanced box should fire, and checks again whenever a popup
 * window shows or hides. The configured window must be on top and the configured monster must not
 * be owned yet. The player must also hold at least the configured number of type 2 eggs. When any
 * eggs are held, their egg id is stored in ExtraData for the guide step.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

/// <summary>
/// 检查是否有高级宝箱触发器
/// </summary>
public class CheckAdvancedBoxOnTrigger : GuideTrigger
{
    public CheckAdvancedBoxOnTrigger() {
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
        // 在已经获得此怪物的状态下不触发
        int monsterId = DictionaryConvert.intValue(GuideData.TriggerConfig, "monsterId", 0);
        List<MonsterInstanceData> monsterList = MonsterDataHandler.Instance.GetMonsterInstanceWithMonsterId1(monsterId);
        if (monsterList.Count > 0) {
            Triggered = false;
            return;
        }
        int count = DictionaryConvert.intValue(GuideData.TriggerConfig, "count", 0);
        // 必须获得高级宝箱
        MonsterEggData firstData = MonsterEggDataHandler.Instance.GetMonsterEggData(2);
        int totalCount = firstData.count;
        // ExtraData is cleared before the egg id is added, so an id from an earlier check does not
        // linger once no eggs remain.
        GuideData.ExtraData.Clear();
        if (firstData.count > 0) {
            GuideData.ExtraData.Add("eggId", firstData.eggId);
        }

        // With count missing, the default of 0 makes any holding, even none, pass.
        Triggered = totalCount >= count;
    }
}
