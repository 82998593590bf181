/*
 * Friend popup with a friend tab and a friend-boss tab, opened on a chosen tab and sub-tab. OnInit
 * selects those pages, hides the boss tab button, reloads the friend node and requests honour
 * status and recommended friends. It also registers notifications that refresh badges, reload the
 * boss message list or confirm a gift. MessageViewReload sets each tab button's badge and icon
 * from the message handler, then forwards the call to both child nodes. Closing through the close
 * button clears the add-friend scene marker.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Desc_Friend;
using QuavoLin.NotificationCenter;

public class FriendWindow : PopupWindow {

    /// <summary>
    /// These tab and sub-tab names are also the page names of the tab controllers selected in
    /// OnInit.
    /// </summary>
    public static readonly string FriendWindowTabFriend = "Friend";
    public static readonly string FriendWindowTabFriendBoss = "FriendBoss";

    public static readonly string FriendWindowFriendTabList = "FriendList";
    public static readonly string FriendWindowFriendTabInvite = "FriendInvite";
    public static readonly string FriendWindowFriendTabRequest = "FriendRequest";
    public static readonly string FriendWindowFriendTabAdd = "FriendAdd";

    public static readonly string FriendWindowFriendBossTabFriendBoss = "FriendBoss";

    private int _tabIndex;
    private UI_FriendPopupNode _mainView;

    private FriendUISource _uiSource;

    private string _tabName;
    private string _subTabName;

    /// <summary>
    /// Holds both top tab buttons; TabBtn uses the list to find the frontmost one.
    /// </summary>
    private List<Desc_Common.UI_NormalTabButton> _tabs = new List<Desc_Common.UI_NormalTabButton>();

    public FriendWindow() : base() {
        _uiSource = new FriendUISource();
        AddUISource(_uiSource);

        _tabName = FriendWindowTabFriend;
        // The parameterless constructor opens the friend tab on this sub-tab page.
        _subTabName = "FriendMsg";

        PackageName = "Desc_Friend";
        ResourceName = "FriendPopupNode";
    }

    public FriendWindow(string tabName, string subTabName) : base() {
        _uiSource = new FriendUISource();
        AddUISource(_uiSource);

        _tabName = tabName;
        _subTabName = subTabName;

        PackageName = "Desc_Friend";
        ResourceName = "FriendPopupNode";
    }


    public override void Dispose() {
        _uiSource.RemovePackage();
        base.Dispose();
    }
    public override void CloseBtnEvent() {
        // Clears the scene marker before the normal close, such as the bossInvite value set by the
        // friend boss add-friend popup.
        DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.AddFriendScene = null;
        base.CloseBtnEvent();
    }
    protected override void OnInit() {
        base.OnInit();

        _topView.ReloadUI(ResourceReloadOption.HonourShow);
        _topView.ReloadLocation(UIProtocol.ResourceLocationTypeLeft);

        _mainView = contentPane as UI_FriendPopupNode;

        _tabs.Add(_mainView.m_friendTabButton as Desc_Common.UI_NormalTabButton);
        _tabs.Add(_mainView.m_friendBossTabButton as Desc_Common.UI_NormalTabButton);

        _mainView.m_friendTabButton.onClick.Add(TabBtnEvent);
        _mainView.m_friendBossTabButton.onClick.Add(TabBtnEvent);
        _mainView.m_friendBossTabButton.visible = false;

        _mainView.m_tab.selectedPage = _tabName;
        // The sub-tab name goes to the boss node's controller only when the tab is the boss tab.
        // Any other tab name sends it to the friend node.
        if (_tabName.Equals(FriendWindowTabFriendBoss)) {
            _mainView.m_friendBossNode.m_tab.selectedPage = _subTabName;
        } else {
            _mainView.m_friendNode.m_tab.selectedPage = _subTabName;
        }

        MessageViewReload();

        FriendNode friendView = _mainView.m_friendNode as FriendNode;
        friendView.Reload();

        DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.GetHonourStatus();

        DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.RecommendFriend();

        NotificationCenter.Default.Register("FriendBossOfMyFriendReloadNotification", this, (msg) => { ReloadBossOfFriendsMessageList(msg); });

        NotificationCenter.Default.Register("AddViewMessageNotification", this, (msg) => {
            MessageViewReload();
        });
        NotificationCenter.Default.Register("ReceiveMessageNotification", this, (msg) => {
            MessageViewReload();
        });
        NotificationCenter.Default.Register("ViewMessageNotification", this, (msg) => {
            MessageViewReload();
        });
        NotificationCenter.Default.Register("HandselHonourResult", this, (msg) => {
            HandselHonourResult();
        });
    }
    private void TabBtnEvent(EventContext context) {
        Desc_Common.UI_NormalTabButton btn = context.sender as Desc_Common.UI_NormalTabButton;
        TabBtn(btn);
    }
    /// <summary>
    /// Brings the clicked tab to the front by swapping it with whichever tab has the highest child
    /// index. Example: with the friend tab at 4 and the boss tab at 6, index becomes 6. Clicking
    /// the friend tab swaps the two, while clicking the boss tab returns early.
    /// </summary>
    private void TabBtn(Desc_Common.UI_NormalTabButton btn) {
        int index = 0;
        for (int i = 0; i < _tabs.Count; i++) {
            Desc_Common.UI_NormalTabButton tb = _tabs[i];
            index = Mathf.Max(index, _mainView.GetChildIndex(tb));
        }

        if (index == _mainView.GetChildIndex(btn)) return;
        // The child at index is always one of the tabs, because index was taken from them.
        _mainView.SwapChildren(btn, _mainView.GetChildAt(index));
    }

    private void MessageViewReload() {
        Desc_Common.UI_NormalTabButton friendTab = _mainView.m_friendTabButton as Desc_Common.UI_NormalTabButton;
        // Starting badge from pending friend messages; the branches below override it depending on
        // the selected tab.
        friendTab.m_hasNew.selectedPage = DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.HasFriendMessage() ? "YES" : "NO";
        if (!_mainView.m_tab.selectedPage.Equals(FriendWindowTabFriend)) {
            Desc_Base.NewIconNode newIcon = friendTab.m_newLabel as Desc_Base.NewIconNode;

            FriendData unClaimedFriendData = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.GetUnClaimedFriend();
            // With no friend message, the badge turns on only for an unclaimed friend and PlayUI2
            // runs. With a message, PlayUI1 runs instead.
            if (friendTab.m_hasNew.selectedPage.Equals("NO")) {
                friendTab.m_hasNew.selectedPage = unClaimedFriendData == null ? "NO" : "YES";
                newIcon.PlayUI2();
            } else {
                newIcon.PlayUI1();
            }
            
        } else {
            // The badge is cleared while the friend tab is the one shown.
            friendTab.m_hasNew.selectedPage = "NO";
        }
        Desc_Common.UI_NormalTabButton bossTab = _mainView.m_friendBossTabButton as Desc_Common.UI_NormalTabButton;
        bossTab.m_hasNew.selectedPage = DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.HasFriendBossInviteMessage() ? "YES" : "NO";
        Desc_Base.NewIconNode newIcon1 = bossTab.m_newLabel as Desc_Base.NewIconNode;
        // The boss tab follows the same pattern using invite messages, without the
        // unclaimed-friend fallback.
        if (!_mainView.m_tab.selectedPage.Equals(FriendWindowTabFriendBoss)) {
            newIcon1.PlayUI1();
        } else {
            bossTab.m_hasNew.selectedPage = "NO";
        }

        FriendNode friendView = _mainView.m_friendNode as FriendNode;
        friendView.MessageViewReload();

        FriendBossNode bossView = _mainView.m_friendBossNode as FriendBossNode;
        bossView.MessageViewReload();
    }

    private void ReloadBossOfFriendsMessageList(NotificationMessage msg) {
        Dictionary<string, object> userInfo = msg.UserInfo.toDictionary();
        // The payload is only checked for being a dictionary; its contents are not used.
        if (userInfo == null) return;

        UI_FriendBossNode bossNode = _mainView.m_friendBossNode;
        FriendBossMessageNode bossMessageNode = bossNode.m_friendBossMessageNode as FriendBossMessageNode;
        bossMessageNode.ReloadMessageList();
    }

    private void HandselHonourResult() {
        // Shows the localized gift-success text through the window's information display.
        this.ShowInformation(Common.LocalizedStringForKey("赠送成功"), 70);
    }


}
