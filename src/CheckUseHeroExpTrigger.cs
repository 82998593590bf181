/*
 * Offers the hero experience salve guide on the bare home view of the education scene, checked
 * when the back home guide notification arrives. It needs no popup on top and a team hero of the
 * configured model type below max level. It also needs a salve of type 1 or 2 in stock and enough
 * gold for that salve's cost. The hero id and level are then stored in ExtraData.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using UnityEngine;

/// <summary>
/// 检查是否可以使用英雄经验药触发器
/// </summary>
public class CheckUseHeroExpTrigger : GuideTrigger
{
    public CheckUseHeroExpTrigger() {
        NotificationCenter.Default.Register(GuideNotification.BackHomeGuideCheckNotification, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        // Reset first so every early return leaves the trigger off.
        Triggered = false;
        // 没有进入教育关游戏时不触发
        if (GlobalController.Instance.EduMainNode == null) {
            return;
        }
        if (!GlobalController.Instance.IsEduScene()) {
            return;
        }

        PopupWindow window = FairyGUI.GRoot.inst.GetTopWindow() as PopupWindow;
        // Any popup window on top, whatever its kind, blocks the guide.
        if (window != null) {
            return;
        }
        string modelType = DictionaryConvert.stringValue(GuideData.TriggerConfig, "modelType", null);
        EduHeroData hostData = BattlePrepareDataHandler.Instance.GetFirstTeamHeroDataNotMaxLevel(modelType);
        if (hostData == null) {
            Triggered = false;
            return;
        }
        ItemData itemData1 = ItemDataHandler.Instance.GetItemData(ItemId.HeroExpSalve1);
        ItemData itemData2 = ItemDataHandler.Instance.GetItemData(ItemId.HeroExpSalve2);
        ItemData itemData = null;
        // Type 1 salve is preferred; type 2 is used only when type 1 runs out.
        if (itemData1.Count > 0) {
            itemData = itemData1;
        }
        else if (itemData2.Count > 0) {
            itemData = itemData2;
        }
        if (itemData == null) {
            Triggered = false;
            return;
        }
        // The cost comes from the chosen salve; a missing cost counts as 0 gold.
        int count = DictionaryConvert.intValue((Dictionary<string, object>)DictionaryConvert.dictionaryValue(itemData.Config, "cost", null), "count", 0);
        int goldCount = ResourceDataHandler.Instance.GetGoldCount();
        // For example, a salve costing 100 fails with 99 gold and passes with 100 gold.
        if (goldCount < count) {
            Triggered = false;
            return;
        }
        Triggered = true;
        // ExtraData is cleared only on success, so a failed check leaves whatever was there before
        // untouched.
        GuideData.ExtraData.Clear();
        GuideData.ExtraData.Add("heroId", hostData.heroId);
        GuideData.ExtraData.Add("level", hostData.level);
    }
}
