/*
 * Shows a popup that lets the player invite friends to their own friend boss. OnInit requests the
 * friends' lend-team data, wires the invite-all button and reloads the reward node. It builds the
 * list at once only when the player's boss is already cached. Reload rebuilds the list as one cell
 * per friend plus an add-friend button at the end, and runs again on the boss and friend-team
 * notifications. Invite-all locks its button while a request is out; the result notification
 * unlocks it and shows a success alert for a list payload.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;
using Desc_AreaMap;
using Desc_Base;
using Desc_Icon;
using Desc_SpaceShip;
using Desc_Reward;

public class FriendBossInviteWindow : PopupWindow
{
    private GButton _inviteAllButton;
    private FriendBossInviteUISource _uiSource;
    
    private UI_FriendBossInvitePopupNode _mainNode;
    private UI_FriendBossInviteNode _node;
    /// <summary>
    /// Replaced on every Reload, so the AddFriendButton property returns the newest button.
    /// </summary>
    private UI_AddFriendButton _addButton;
    
    public FriendBossInviteWindow() : base()
    {
        _uiSource = new FriendBossInviteUISource();
        AddUISource(_uiSource);
        
        PackageName = "Desc_AreaMap";
        ResourceName = "FriendBossInvitePopupNode";
        HadTopUI = false;
    }
    
    public GButton InviteAllButton { get { return _inviteAllButton; } }
    public UI_FriendBossInvitePopupNode MainNode { get { return _mainNode; } }
    public UI_AddFriendButton AddFriendButton { get { return _addButton; } }
    
    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }
    
    protected override void OnInit()
    {
        base.OnInit();
        
        BattlePrepareDataHandler.Instance.WebLendTeamGetFriendTeam();
        
        _mainNode = contentPane as UI_FriendBossInvitePopupNode;
        _node = _mainNode.m_node;
        
        _inviteAllButton = _node.m_inviteAllButton;
        _inviteAllButton.onClick.Add(AskAllBtnEvent);
        
        FriendBossRewardNode rewardNode = _node.m_rewardNode as FriendBossRewardNode;
        rewardNode.Reload();
        
        // With no cached boss it is requested here, and the list is left to the reload
        // notifications registered below.
        if (FriendDataHandler.Instance.FriendBossOfMine == null) {
            FriendDataHandler.Instance.GetMyFriendBoss(true);
        } else {
            Reload();
        }
        
        NotificationCenter.Default.Register("FriendInviteFriendResultNotification", this, (msg) => {
            InviteFriendResult(msg);
        });
        NotificationCenter.Default.Register("FriendBossOfMineReloadNotification", this, (msg) => {
            Reload();
        });
        NotificationCenter.Default.Register("ReloadFriendListTeamDataNotification", this, (msg) => {
            Reload();
        });
    }
    
    private void Reload()
    {
        // Removes and disposes every child (0 to -1 covers all), so repeated reloads don't stack
        // old cells or buttons.
        _node.m_listNode.m_list.RemoveChildren(0, -1, true);
        
        Dictionary<string, FriendData> friendDatas = FriendDataHandler.Instance.FriendDatas;
        // Cell order follows the dictionary's enumeration order.
        foreach(KeyValuePair<string, FriendData> entry in friendDatas) {
            FriendBossInviteCellNode cellNode = UIPackage.CreateObject("Desc_AreaMap", "FriendBossInviteCellNode") as FriendBossInviteCellNode;
            cellNode.FriendData = entry.Value;
            _node.m_listNode.m_list.AddChild(cellNode);
        }
        
        _addButton = UIPackage.CreateObject("Desc_AreaMap", "AddFriendButton") as UI_AddFriendButton;
        _node.m_listNode.m_list.AddChild(_addButton);
        // The button is new on each reload, so each instance gets its handler once.
        _addButton.onClick.Add(AddFriendEvent);
    }
    
    private void InviteFriendResult(NotificationMessage msg)
    {
        _inviteAllButton.touchable = true;
        
        // Only a list payload counts as success; anything else just unlocks the button.
        List<object> messageList = ObjectConvert.toList(msg.UserInfo, null);
        if (messageList == null) {
            return ;
        }
        
        AlertWindow alertWindow = new AlertWindow(
            null,
            Common.LocalizedStringForKey("邀请成功！"),
            AlertWindowStatus.OkTitle
            );
        PopupDataHandler.Instance.ShowWindow(alertWindow);
    }
    
    private void AskAllBtnEvent()
    {
        NotificationCenter.Default.Post("GuideEndFriendBossAddButtonGuideNotification", null, null);
        
        // 0 is passed for invite-all. A false result means nothing was sent, and the alert then
        // says whether the player has no friends or has already invited them all.
        bool hadSend = FriendDataHandler.Instance.InviteFriend(0);
        if (hadSend) {
            _inviteAllButton.touchable = false;
        } else {
            Dictionary<string, FriendData> friendDatas = FriendDataHandler.Instance.FriendDatas;
            if (friendDatas.Count == 0) {
                AlertWindow alertWindow = new AlertWindow(
                    null,
                    Common.LocalizedStringForKey("没有好友！"),
                    AlertWindowStatus.OkTitle
                    );
                PopupDataHandler.Instance.ShowWindow(alertWindow);
            } else {
                AlertWindow alertWindow = new AlertWindow(
                    null,
                    Common.LocalizedStringForKey("已邀请过所有好友！"),
                    AlertWindowStatus.OkTitle
                    );
                PopupDataHandler.Instance.ShowWindow(alertWindow);
            }
        }
    }
    
    private void AddFriendEvent()
    {
        // Records bossInvite as the origin before opening the friend window on its add tab.
        UserDataHandler.Instance.AddFriendScene = "bossInvite";
        NotificationCenter.Default.Post("GuideEndFriendBossAddButtonGuideNotification", null, null);
        FriendWindow friendWindow = new FriendWindow(FriendWindow.FriendWindowTabFriend, FriendWindow.FriendWindowFriendTabAdd);
        PopupDataHandler.Instance.ShowWindow(friendWindow);
    }
}
