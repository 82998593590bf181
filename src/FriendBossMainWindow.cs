/*
 * Shows the friend boss main popup and keeps the player's energy display current through a
 * resource node. OnInit names that node after the energy object and reloads it once, then reloads
 * it again on every resource reload notification. Three message notifications are routed to
 * ReloadTabNewView. The window creates its own friend boss UI source and removes that source's
 * packages on Dispose.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Desc_FriendBoss;
using Desc_Base;
using Desc_CommonDashAndFriend;
using QuavoLin.NotificationCenter;

public class FriendBossMainWindow : PopupWindow {

    public const string TabNameMyChallenge = "MyChallenge";
    public const string TabNameFriendsChallenge = "FriendsChallenge";

    private FriendBossMainUISource _uiSource;

    private UI_FriendBossMainNode _mainNode;
    private ResourceUI _resourceNode;

    /// <summary>
    /// Defaults to the my-challenge tab, and the constructor overwrites it with its argument.
    /// </summary>
    public string TabName = TabNameMyChallenge;

    private UI_FriendBossTabButton _myChallengeTabBtn;
    private UI_FriendBossTabButton _friendsChallengeTabBtn;

    public FriendBossMainWindow(string tabName = TabNameMyChallenge) : base() {
        _uiSource = new FriendBossMainUISource();
        AddUISource(_uiSource);

        PackageName = "Desc_FriendBoss";
        ResourceName = "FriendBossMainNode";

        HadTopUI = false;

        TabName = tabName;
    }

    /// <summary>
    /// Exposes the root node, which stays null until OnInit has run.
    /// </summary>
    public UI_FriendBossMainNode MainNode {
        get { return _mainNode; }
    }

    public override void Dispose() {
        _uiSource.RemovePackage();

        base.Dispose();
    }

    protected override void OnInit() {
        base.OnInit();
        _mainNode = contentPane as UI_FriendBossMainNode;
        _resourceNode = _mainNode.m_resourceNode as ResourceUI;

        // Both names are set before the first ResourceDataReload, which reloads this node.
        _resourceNode.ObjectName = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectName("resource", "energy");
        _resourceNode.ResourceName = "energy";
        ResourceDataReload();


        NotificationCenter.Default.Register("ResourcesDataReloadNotification", this, (msg) => { ResourceDataReload(); });
        NotificationCenter.Default.Register("ReceiveMessageNotification", this, (msg) => { ReloadTabNewView(); });
        NotificationCenter.Default.Register("ViewMessageNotification", this, (msg) => { ReloadTabNewView(); });
        NotificationCenter.Default.Register("AddViewMessageNotification", this, (msg) => { ReloadTabNewView(); });
        

    }



    private void ResourceDataReload() {
        _resourceNode.Reload(false);
    }

    private void ReloadTabNewView() {

    }
}
