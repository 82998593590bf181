/*
 * Lists the friend-boss help messages on the player's own boss, along with a grade indicator and a
 * reward-box count. Reload reads the boss from the friend handler, sorts its messages and sets the
 * list count, and the virtual list then renders each entry from _messages. OnInit loads once and
 * marks the friendBossHelpMe messages as viewed. An accept-reward result reloads the list and
 * shows the mate bonus rewards in a reward window.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Desc_FriendBoss;
using QuavoLin.NotificationCenter;

public class FriendBossRecordWindow : PopupWindow {

    private UI_FriendBossRecordMainNode _mainNode;

    private GList _assistedMeList;

    /// <summary>
    /// Null when the boss has no data. numItems is 0 in that case, so RenderListItem is never asked
    /// for an entry.
    /// </summary>
    private List<FriendBossMessageData> _messages;

    public FriendBossRecordWindow() : base() {
        PackageName = "Desc_FriendBoss";
        ResourceName = "FriendBossRecordMainNode";

        HadTopUI = false;
        HadGaussianBlur = true;
    }

    protected override void OnInit() {
        base.OnInit();
        _mainNode = contentPane as UI_FriendBossRecordMainNode;
        _assistedMeList = _mainNode.m_haveBossAssisted.m_assistedMeList;
        _assistedMeList.itemRenderer = RenderListItem;
        _assistedMeList.SetVirtual();

        Reload();

        DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.ViewMessage("friendBossHelpMe");

        NotificationCenter.Default.Register("AcceptRewardResultNotification", this, (msg) => { AcceptReward(msg); });
    }

    private void AcceptReward(NotificationMessage msg) {
        Reload();

        List<object> rewards = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossModeData.FriendBossMateBonusRewards;
        // The reward window only opens when the list exists, and the list is read after Reload.
        if (rewards != null) {
            Dictionary<string, object> reward = new Dictionary<string, object>() {
            { "title", Common.LocalizedStringForKey("获得奖励") },
            { "rewards", rewards }
        };
            RewardWindow rewardWindow = new RewardWindow(new List<object>() {
            reward
        });
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(rewardWindow);
        }
    }


    private void Reload() {
        FriendBossData boss = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.FriendBossOfMine;

        if (boss.IsNoneData) {
            _mainNode.m_haveBossAssisted.m_status.selectedPage = "NoMessage";
            _messages = null;
            _assistedMeList.numItems = 0;
        } else {
            _messages = boss.GetMessageData();
            // Entries with status 2 go last and all others go first. Within each group, newer
            // timestamps come first. Example: A (status 2, time 5), B (status 1, time 3) and C
            // (status 1, time 9) sort as C, B, A.
            _messages.Sort((x, y) => {
                if (x.HelpData.Status == 2 && y.HelpData.Status != 2) {
                    return 1;
                } else if (x.HelpData.Status != 2 && y.HelpData.Status == 2) {
                    return -1;
                } else {
                    return -(x.HelpData.TimeStamp.CompareTo(y.HelpData.TimeStamp));
                }
            });
            _mainNode.m_haveBossAssisted.m_status.selectedPage = _messages.Count > 0 ? "HasMessage" : "NoMessage";
            _assistedMeList.numItems = _messages.Count;
        }

        // Evaluated even when the boss has no data, so both grade fields refresh on every reload.
        _mainNode.m_haveBossAssisted.m_hadGrad.selectedPage = boss.CheckHadGrad() ? "YES" : "NO";
        _mainNode.m_recordsRewardBox.m_rewardBox.m_rewardBoxNumber.text = (boss.HadGradCount()).toString();
    }

    private void RenderListItem(int index, GObject obj) {
        UI_FriendAssistedItem item = obj as UI_FriendAssistedItem;
        item.MessageData = _messages[index];
    }
}
