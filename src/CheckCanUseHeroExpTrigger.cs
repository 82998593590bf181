/*
 * Decides whether the hero experience salve guide fires and, when it does, hands the target hero's
 * id and level to later steps through GuideData.ExtraData. The constructor registers no
 * notification.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using UnityEngine;

/// <summary>
/// 检查是否可以使用英雄经验药触发器
/// </summary>
public class CheckCanUseHeroExpTrigger : GuideTrigger
{
    public CheckCanUseHeroExpTrigger() {
    }

    protected override void CheckTrigger()
    {
        string modelType = DictionaryConvert.stringValue(GuideData.TriggerConfig, "modelType", null);
        EduHeroData hostData = BattlePrepareDataHandler.Instance.GetFirstTeamHeroDataNotMaxLevel(modelType);
        if (hostData == null) {
            Triggered = false;
            return;
        }
        ItemData itemData = ItemDataHandler.Instance.GetItemData(ItemId.HeroExpSalve1);
        // Fires only when at least one HeroExpSalve1 is held.
        if (itemData.Count == 0) {
            Triggered = false;
            return;
        }
        // Reads the gold price from the item's cost.count config; a missing entry gives 0, so any
        // gold amount passes, while a cost of 100 with 80 gold stops the trigger.
        int count = DictionaryConvert.intValue((Dictionary<string, object>)DictionaryConvert.dictionaryValue(itemData.Config, "cost", null), "count", 0);
        int goldCount = ResourceDataHandler.Instance.GetGoldCount();
        if (goldCount < count) {
            Triggered = false;
            return;
        }
        Triggered = true;
        // Cleared first so keys from an earlier check are replaced rather than added again.
        GuideData.ExtraData.Clear();
        GuideData.ExtraData.Add("heroId", hostData.heroId);
        GuideData.ExtraData.Add("level", hostData.level);
    }
}
