/*
 * Lists the player's friends so they can be invited to fight the player's friend boss, shows a
 * bonus reward board and opens the add-friend screen. OnInit wires both lists and both buttons. If
 * the friend handler holds no boss yet, it requests one; otherwise it calls Reload at once. Three
 * notifications call Reload again. Reload rebuilds _friendList, chooses the status pages with
 * HadInvite and sets both list counts, so the item renderers only read data that Reload has
 * prepared.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Desc_FriendBoss;
using QuavoLin.NotificationCenter;

public class FriendBossAddFriendWindow : PopupWindow {

    private FriendBossMainUISource _uiSource;

    private UI_FriendBossAddFriendMainNode _mainNode;

    /// <summary>
    /// Filled by Reload from the battle handler's mode data. RenderRewardListItem reads each entry
    /// by index as a dictionary.
    /// </summary>
    private List<object> _rewardList;

    /// <summary>
    /// Holds the values of the friend handler's dictionary, in that dictionary's enumeration order.
    /// RenderListItem indexes into it, so numItems has to be reset after every rebuild.
    /// </summary>
    private List<FriendData> _friendList = new List<FriendData>();

    public FriendBossAddFriendWindow() : base() {
        _uiSource = new FriendBossMainUISource();
        AddUISource(_uiSource);

        PackageName = "Desc_FriendBoss";
        ResourceName = "FriendBossAddFriendMainNode";

        HadTopUI = false;
        HadGaussianBlur = true;
    }

    public override void Dispose() {
        _uiSource.RemovePackage();

        base.Dispose();
    }

    protected override void OnInit() {
        base.OnInit();
        _mainNode = contentPane as UI_FriendBossAddFriendMainNode;

        _mainNode.m_friendsNode.m_friendList.itemRenderer = RenderListItem;
        _mainNode.m_friendsNode.m_friendList.SetVirtual();

        _mainNode.m_inviteAllButton.onClick.Add(AskAllBtnEvent);

        _mainNode.m_addButton.onClick.Add(AddFriendEvent);


        _mainNode.m_rewardBoard.m_rewardList.itemRenderer = RenderRewardListItem;


        // When no boss is held yet, only the fetch is requested here, and Reload is left to the
        // FriendBossOfMineReloadNotification registered below.
        if (DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.FriendBossOfMine == null) {
            DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.GetMyFriendBoss(true);
        } else {
            Reload();
        }

        NotificationCenter.Default.Register("FriendInviteFriendResultNotification", this, (msg) => {
            InviteFriendResult(msg);
        });

        NotificationCenter.Default.Register("FriendBossOfMineReloadNotification", this, (msg) => { Reload(); });
        NotificationCenter.Default.Register("ReloadFriendListTeamDataNotification", this, (msg) => { Reload(); });
    }

    private void Reload() {
        GetFriendDatas();
        // Set after GetFriendDatas, so the virtual list never renders an index past the end of the
        // freshly built _friendList.
        _mainNode.m_friendsNode.m_friendList.numItems = _friendList.Count;

        bool hadInvite = HadInvite();
        _mainNode.m_friendsNode.m_status.selectedPage = "hadList";
        // Example: 3 friends with one not yet invited gives Have. 3 friends all invited, or no
        // boss data, or CanOpen set, gives AllIvited. 0 friends gives No and also switches the
        // inner list to its empty page.
        if (_friendList.Count > 0 && hadInvite) {
            _mainNode.m_status.selectedPage = "Have";
        } else if (_friendList.Count > 0 && !hadInvite) {
            _mainNode.m_status.selectedPage = "AllIvited";
        } else {
            _mainNode.m_status.selectedPage = "No";
            _mainNode.m_friendsNode.m_status.selectedPage = "notList";
        }

        _rewardList = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossModeData.FriendBossMateBonusRewards;
        _mainNode.m_rewardBoard.m_rewardList.numItems = _rewardList.Count;
    }

    private void GetFriendDatas() {
        _friendList.Clear();
        Dictionary<string, FriendData> friendDatas = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.FriendDatas;

        foreach (KeyValuePair<string,FriendData> kvp in friendDatas) {
            _friendList.Add(kvp.Value);
        }
    }

    /// <summary>
    /// Returns true only when three things hold: the battle handler's boss has data, CanOpen is
    /// false, and at least one friend in _friendList has no invite on that boss. The loop stops at
    /// the first such friend, and an empty _friendList returns false.
    /// </summary>
    private bool HadInvite() {
        bool canInvite = false;
        FriendBossModeData modeData = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossModeData;
        FriendBossData boss = modeData.FriendBossOfMine;
        bool canOpen = modeData.CanOpen;
        if (boss.IsNoneData || canOpen) {
            return canInvite;
        }
        foreach (FriendData friendData in _friendList) {
            bool hadInvite = boss.HasInviteFriend(friendData.UserId);
            if (!hadInvite) {
                canInvite = true;
                break;
            }
        }
        return canInvite;
    }

    private void RenderListItem(int index, GObject obj) {
        UI_FriendItemCellsNode item = obj as UI_FriendItemCellsNode;
        FriendData data = _friendList[index];
        item.FriendData = data;
    }

    private void RenderRewardListItem(int index, GObject obj) {
        UI_RewardItem item = obj as UI_RewardItem;

        // Each entry holds a key and a count. The key is looked up in the object UI config to get
        // the icon url.
        Dictionary<string, object> rewardData = _rewardList.dictionaryValue(index);
        string key = rewardData.stringValue("key");
        int count = rewardData.intValue("count");

        Dictionary<string, object> uiConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
        string url = uiConfig.stringValue("url");

        item.m_icon.url = url;
        // Positive counts get a plus sign, so 5 shows as +5. Zero shows as 0, and negative counts
        // keep their minus sign, so -3 shows as -3.
        if (count > 0) {
            item.m_countLabel.text = "+" + count;
        } else {
            item.m_countLabel.text = "" + count;
        }
    }

    private void InviteFriendResult(NotificationMessage msg) {
        // Unlocks the invite-all button that AskAllBtnEvent locked and reloads the status pages
        // before the payload is checked. The success alert only appears when the user info yields
        // a list.
        _mainNode.m_inviteAllButton.touchable = true;
        Reload();
        List<object> users = msg.UserInfo.toList();
        if (users == null) return;

        AlertWindow alert = new AlertWindow(null, Common.LocalizedStringForKey("邀请成功！"), AlertWindowStatus.OkTitle);
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
    }

    private void AskAllBtnEvent() {
        NotificationCenter.Default.Post("GuideEndFriendBossAddButtonGuideNotification");
        // On success the button stays locked until InviteFriendResult arrives. On failure, one of
        // two alerts is chosen by whether the friend dictionary is empty.
        bool result = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.InviteFriend(0);
        if (result) {
            _mainNode.m_inviteAllButton.touchable = false;
        } else {
            Dictionary<string, FriendData> friendDatas = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.FriendDatas;
            if (friendDatas.Count == 0) {
                AlertWindow alert = new AlertWindow(null, Common.LocalizedStringForKey("没有好友！"), AlertWindowStatus.OkTitle, null, null);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
            } else {
                AlertWindow alert = new AlertWindow(null, Common.LocalizedStringForKey("已邀请过所有好友！"), AlertWindowStatus.OkTitle, null, null);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
            }
        }
    }

    private void AddFriendEvent() {
        // FriendWindow.CloseBtnEvent clears this scene marker again when that window is closed.
        DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.AddFriendScene = "bossInvite";

        NotificationCenter.Default.Post("GuideEndFriendBossAddButtonGuideNotification");

        FriendWindow friendWindow = new FriendWindow(FriendWindow.FriendWindowTabFriend, FriendWindow.FriendWindowFriendTabAdd);
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(friendWindow);
    }
}
