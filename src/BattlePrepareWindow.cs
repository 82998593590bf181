/*
 * Contains the package source for the battle-prepare package and a popup that prepares a
 * friend-boss fight. BattlePrepareUISource adds that package on Load and removes it in
 * RemovePackage, which the window's Dispose calls. The window resets friend team data when built.
 * In OnInit it fills the boss info and team nodes and listens for team reloads and the start
 * result. Pressing start locks the button and asks BattleDataHandler to start the fight. The
 * answer comes back through FriendBossStartNotification, which unlocks the button and, with a
 * dictionary payload, moves to the game scene.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using QuavoLin.NotificationCenter;
using UnityEngine;
using Desc_AreaMap;
using Desc_Base;
using Desc_BattlePrepare;
using FriendBossInfoNode = Desc_BattlePrepare.FriendBossInfoNode;

internal class BattlePrepareUISource : IUISource
{
    /// <summary>
    /// Set on the first Load; RemovePackage does not clear it.
    /// </summary>
    private bool _loaded;
    
    public string fileName { get; set; }
    
    public bool loaded { get { return _loaded; } }
    
    public void Load(UILoadCallback callback)
    {
        CacheManager.AddPackage("Desc_BattlePrepare", null);
        _loaded = true;
        // The callback runs right away, so the caller sees loaded as true at once.
        callback();
    }
    
    public void RemovePackage()
    {
        CacheManager.RemovePackage("Desc_BattlePrepare");
    }
}

public class FriendBattlePrepareWindow : PopupWindow
{
    private BattlePrepareUISource _uiSource;
    
    private UI_FriendBattlePrepareMainNode _mainNode;
    private TeamMainNode _teamMainNode;
    private FriendBossInfoNode _infoNode;
    private string _modelType;
    private int _bossUserId;
    
    public FriendBattlePrepareWindow(string modelType, int bossUserId = 0) : base()
    {
        // Resets friend team data with null and 0 before OnInit reads team data.
        BattlePrepareDataHandler.Instance.UpdateFriendTeamData(null, 0);
        
        _uiSource = new BattlePrepareUISource();
        AddUISource(_uiSource);
        
        PackageName = "Desc_BattlePrepare";
        ResourceName = "FriendBattlePrepareMainNode";
        
        _modelType = modelType;
        // Defaults to 0; it names the boss owner only in the assistFriendBoss branch of
        // GoBattleEvent.
        _bossUserId = bossUserId;
    }
    
    public UI_FriendBattlePrepareMainNode MainNode { get { return _mainNode; } }
    public TeamMainNode TeamMainNode { get { return _teamMainNode; } }
    public FriendBossInfoNode InfoNode { get { return _infoNode; } }
    public string ModelType { get { return _modelType; } }
    
    public override void Dispose()
    {
        _uiSource.RemovePackage();
        
        base.Dispose();
    }
    
    protected override void OnInit()
    {
        base.OnInit();
        
        _mainNode = contentPane as UI_FriendBattlePrepareMainNode;
        _mainNode.m_startButton.onClick.Add(GoBattleEvent);
        
        _infoNode = _mainNode.m_infoNode as FriendBossInfoNode;
        
        _teamMainNode = _mainNode.m_teamNode as TeamMainNode;
        
        _infoNode.ReloadData(_modelType, _bossUserId);
        
        _teamMainNode.SetData(_modelType, false);
        
        UI_TopBackgroundNode backgroundNode = _teamMainNode.m_background1 as UI_TopBackgroundNode;
        // Puts the top background in its left page state.
        backgroundNode.m_status.selectedPage = "left";
        
        _teamMainNode.ReloadTeamData(null);
        
        // Both handlers are registered with this window as owner: one reloads the team list, the
        // other hands start results to FriendBossStartResult.
        NotificationCenter.Default.Register("ReloadTeamDataNotification", this, (msg) => {
            _teamMainNode.ReloadTeamData(null);
        });
        
        NotificationCenter.Default.Register("FriendBossStartNotification", this, (msg) => {
            FriendBossStartResult(msg);
        });
    }
    
    private void GoBattleEvent()
    {
        NotificationCenter.Default.Post("GuideStepInTouchGoButtonNotification", null, null);

        // Blocks repeat taps until FriendBossStartResult turns touch back on.
        _mainNode.m_startButton.touchable = false;
        
        // stageType picks whose boss is fought: friendBoss uses the player's own user id,
        // assistFriendBoss uses the id passed in, and any other value sends nothing.
        if (BattleDataHandler.Instance.stageType.Equals("friendBoss")) {
            ServerErrorCode code = BattleDataHandler.Instance.FriendBossStart(UserDataHandler.Instance.GetUserId());
            if (code != ServerErrorCode.NoError) {
                // The error code, turned into a string, serves as the localization key for the
                // alert text.
                AlertWindow alertWindow = new AlertWindow(
                    null,
                    Common.LocalizedStringForKey(ObjectConvert.toString(code, null)),
                    AlertWindowStatus.OkTitle
                );
                PopupDataHandler.Instance.ShowWindow(alertWindow);
            }
        } else if (BattleDataHandler.Instance.stageType.Equals("assistFriendBoss")) {
            int bossUserId = _bossUserId;
            ServerErrorCode code = BattleDataHandler.Instance.FriendBossStart(bossUserId);
            if (code != ServerErrorCode.NoError) {
                AlertWindow alertWindow = new AlertWindow(
                    null,
                    Common.LocalizedStringForKey(ObjectConvert.toString(code, null)),
                    AlertWindowStatus.OkTitle
                );
                PopupDataHandler.Instance.ShowWindow(alertWindow);
            }
        }
    }
    
    private void FriendBossStartResult(NotificationMessage msg)
    {
        _mainNode.m_startButton.touchable = true;
        
        // A payload that is not a dictionary ends here, with the button unlocked but no scene
        // change.
        Dictionary<string, object> userInfo = ObjectConvert.toDictionary(msg.UserInfo, null);
        if (userInfo == null) {
            return ;
        }
        
        int stageId = DictionaryConvert.intValue(userInfo, "stageId");
        
        // Stage type becomes this window's model type, and stage id comes from the payload, before
        // the scene reload reads them.
        BattleDataHandler.Instance.stageType = _modelType;
        BattleDataHandler.Instance.stageId = stageId;
        
        // All popups are hidden before the transition to the game scene.
        PopupDataHandler.Instance.HideAllWindow();
        
        PopupDataHandler.Instance.ReloadTransitionScene(SceneManagerName.Game);
    }
}
