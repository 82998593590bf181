/*
 * Fires a feeding guide while the window for a newly obtained monster is on top, checking again on
 * every popup show and hide. The window's animation state must match the configured one, and the
 * shown monster must have the configured id. There must be a team monster of the configured model
 * type below max level, with the shown monster in its feed list. The player needs enough gold for
 * the feed cost. The shown monster, the host and the host level then go into ExtraData.
 */
using System;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using UnityEngine;

/// <summary>
/// 检查拿到Monster窗口的状态触发器
/// </summary>
public class CheckGetMonsterPopupWindowOnTrigger : GuideTrigger
{
    public CheckGetMonsterPopupWindowOnTrigger() {
        NotificationCenter.Default.Register(GuideNotification.PopupWindowOnShowNotification, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
        NotificationCenter.Default.Register(GuideNotification.PopupWindowOnHideNotification, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        OpenBoxToMonsterWindow popupWindow = FairyGUI.GRoot.inst.GetTopWindow() as OpenBoxToMonsterWindow;
        if (popupWindow == null) {
            Triggered = false;
            return;
        }
        string playStatus = DictionaryConvert.stringValue(GuideData.TriggerConfig, "playAnimationStatus", null);
        // A missing monsterId reads as 0 and matches only a shown monster whose id is 0.
        int monsterId = DictionaryConvert.intValue(GuideData.TriggerConfig, "monsterId", 0);
        // Compares as strings; an unset playAnimationStatus never equals a current state.
        string currentAnimationState = ObjectConvert.toString(popupWindow.PlayAnimation, null);
        // 检查动画符合
        if (!currentAnimationState.Equals(playStatus)) {
            Triggered = false;
            return;
        }
        // 检查怪物数据
        if (popupWindow.MonsterData == null) {
            Triggered = false;
            return;
        }
        // 检查monsterId
        if (monsterId != popupWindow.MonsterData.monsterId) {
            Triggered = false;
            return;
        }
        // 检查怪物是否满级状态
        string modelType = DictionaryConvert.stringValue(GuideData.TriggerConfig, "modelType", null);
        // A null result from the team lookup stops the check before the feed list is built.
        MonsterInstanceData hostData = BattlePrepareDataHandler.Instance.GetFirstTeamMonsterDataNotMaxLevel(modelType);
        if (hostData == null) {
            Triggered = false;
            return;
        }
        // The shown monster must appear in the feed list for the host; otherwise it cannot be fed.
        List<MonsterInstanceData> monsterList = MonsterDataHandler.Instance.GetMonsterInstanceListWithAddExp(hostData.instanceId, false, false);
        MonsterInstanceData matchStateMonsterData = null;
        // The search matches on instance id, not monster id, so it finds this exact monster rather
        // than any copy of the same kind.
        for(int i = 0; i < monsterList.Count; i++) {
            MonsterInstanceData item = monsterList[i];
            if (item.instanceId == popupWindow.MonsterData.instanceId) {
                matchStateMonsterData = item;
                break;
            }
        }
        if (matchStateMonsterData == null) {
            Triggered = false;
            return;
        }
        // The cost comes from the feed list entry, not from the window's own MonsterData.
        int costGold = matchStateMonsterData.costGold;
        int resourceGold = ResourceDataHandler.Instance.GetGoldCount();
        // Needs enough gold for the feed cost; equal gold is enough.
        if (resourceGold < costGold) {
            Triggered = false;
            return;
        }
        Triggered = true;

        // The host level is also passed on, along with both instance ids.
        GuideData.ExtraData.Clear();
        GuideData.ExtraData.Add("eat_instanceId", matchStateMonsterData.instanceId);
        GuideData.ExtraData.Add("instanceId", hostData.instanceId);
        GuideData.ExtraData.Add("level", hostData.level);
    }
}
