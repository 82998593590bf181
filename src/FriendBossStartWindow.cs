/*
 * Squad screen that starts a friend boss battle, either against the player's own boss or to assist
 * another user's boss. OnInit fills the squad node for ModelType and wires the go button.
 * GoBattleEvent asks the battle handler to start the fight. The FriendBossStartNotification result
 * then stores the stage type and id, hides every window and reloads into the game scene. Dispose
 * removes the packages and this window's notification registrations.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Desc_FriendBoss;
using QuavoLin.NotificationCenter;

public class FriendBossStartWindow : PopupWindow {

    private FriendBossMainUISource _uiSource;

    private UI_FriendBossStartMainNode _mainNode;

    /// <summary>
    /// Written into the battle handler's stageType once the start result arrives, replacing the
    /// value GoBattleEvent branched on.
    /// </summary>
    public string ModelType;
    /// <summary>
    /// User id sent in the assistFriendBoss branch; it is 0 when the constructor is not given one.
    /// </summary>
    private int _bossUserId;

    public FriendBossStartWindow(string modelType, int bossUserId = 0) : base() {
        _uiSource = new FriendBossMainUISource();
        AddUISource(_uiSource);

        PackageName = "Desc_FriendBoss";
        ResourceName = "FriendBossStartMainNode";

        HadTopUI = false;

        ModelType = modelType;
        _bossUserId = bossUserId;
    }

    public override void Dispose() {
        _uiSource.RemovePackage();

        NotificationCenter.Default.RemoveRegister(this);

        base.Dispose();
    }

    protected override void OnInit() {
        base.OnInit();
        _mainNode = contentPane as UI_FriendBossStartMainNode;

        _mainNode.m_squadNode.UploadData(ModelType, false);

        _mainNode.m_squadNode.m_goBtn.onClick.Add(GoBattleEvent);

        NotificationCenter.Default.Register("FriendBossStartNotification", this, (msg) => { FriendBossStartResult(msg); });
    }

    private void GoBattleEvent() {
        NotificationCenter.Default.Post("GuideStepInTouchGoButtonNotification");
        // Locked until the start result arrives; an immediate error or a stage type that sends
        // nothing unlocks it again.
        _mainNode.m_squadNode.m_goBtn.touchable = false;
        // The branch follows the battle handler's current stage type. For friendBoss the player's
        // own user id is sent; for assistFriendBoss, _bossUserId is sent.
        if (DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType.Equals("friendBoss")) {
            ServerErrorCode errorCode = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossStart(DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId());
            if (errorCode != ServerErrorCode.NoError) {
                // The error code's string form is used as the localization key for the alert text.
                AlertWindow alert = new AlertWindow(null, Common.LocalizedStringForKey(errorCode.toString()), AlertWindowStatus.OkTitle, null, null);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
                _mainNode.m_squadNode.m_goBtn.touchable = true;
                return;
            }
        } else if (DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType.Equals("assistFriendBoss")) {
			int bossUserId = _bossUserId;
            ServerErrorCode errorCode = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossStart(bossUserId);
            if (errorCode != ServerErrorCode.NoError) {
                AlertWindow alert = new AlertWindow(null, Common.LocalizedStringForKey(errorCode.toString()), AlertWindowStatus.OkTitle, null, null);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
                _mainNode.m_squadNode.m_goBtn.touchable = true;
                return;
            }
        } else {
            _mainNode.m_squadNode.m_goBtn.touchable = true;
        }
    }

    private void FriendBossStartResult(NotificationMessage msg) {
        // Unlocks the button before reading the payload, so a result without a dictionary still
        // re-enables it.
        _mainNode.m_squadNode.m_goBtn.touchable = true;
        Dictionary<string, object> result = msg.UserInfo.toDictionary();
        if (result == null) return;
        int stageId = result.intValue("stageId");
        DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType = ModelType;
        DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageId = stageId;

        // The stage type and id are stored above before all windows are hidden and the scene
        // transition starts.
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.HideAllWindow();
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadTransitionScene(SceneManagerName.Game);
    }
}
