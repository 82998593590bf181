/*
 * Shows the friend boss popup. A loader adds the resource and description packages. Once the
 * content pane exists, OnInit anchors the top resource bar left with the friend-boss entry option.
 * It then reloads the boss node and the reward node before linking the open button to the boss
 * node.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;
using Desc_AreaMap;
using Desc_Base;
using Desc_Icon;
using Desc_SpaceShip;
using Desc_Reward;

/// <summary>
/// Same two-package loader as the sacrifice screen.
/// </summary>
internal class FriendBossUISource : IUISource
{
    private bool _loaded;
    
    public string fileName { get; set; }
    
    public bool loaded { get { return _loaded; } }
    
    public void Load(UILoadCallback callback)
    {
        // The resource package is added before the description package, and RemovePackage releases
        // them in that same order.
        CacheManager.AddPackage("Resource_AreaMap", null);
        CacheManager.AddPackage("Desc_AreaMap", null);
        // Loading is synchronous, so loaded is true and the callback has run by the time Load
        // returns.
        _loaded = true;
        callback();
    }
    
    public void RemovePackage()
    {
        CacheManager.RemovePackage("Resource_AreaMap");
        CacheManager.RemovePackage("Desc_AreaMap");
    }
}

/// <summary>
/// Boss status screen with the top resource bar anchored left.
/// </summary>
public class FriendBossWindow : PopupWindow
{
    private FriendBossUISource _uiSource;
    
    private UI_FriendBossPopupNode _mainNode;
    
    public UI_FriendBossPopupNode MainNode { get { return _mainNode; } }
    
    public FriendBossWindow() : base()
    {
        _uiSource = new FriendBossUISource();
        AddUISource(_uiSource);
        
        PackageName = "Desc_AreaMap";
        ResourceName = "FriendBossPopupNode";
        HadTopUI = true;
    }
    
    public override void Dispose()
    {
        base.Dispose();
        
        _uiSource.RemovePackage();
    }
    
    protected override void OnInit()
    {
        base.OnInit();
        
        // This runs after base.OnInit, and the anchoring is set before the friend-boss reload
        // option is applied.
        _topView.ReloadLocation(UIProtocol.ResourceLocationTypeLeft);
        _topView.ReloadUI(ResourceReloadOption.FriendBossEnter);
        
        _mainNode = contentPane as UI_FriendBossPopupNode;
        
        FriendBossNode friendBossNode = _mainNode.m_friendBossNode as FriendBossNode;
        // The boss node is reloaded here, before it is handed to the open button below.
        friendBossNode.Reload();
        
        FriendBossInfoRewardNode rewardNode = _mainNode.m_rewardNode as FriendBossInfoRewardNode;
        rewardNode.Reload();
        
        FriendBossOpenButton openBtn = _mainNode.m_openBtn as FriendBossOpenButton;
        // The open button is given the boss node so both refer to the same boss state.
        openBtn.BossNode = friendBossNode;
    }
}
