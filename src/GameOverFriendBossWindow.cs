/*
 * Shows the result screen after a friend-boss battle. The constructor keeps the battle result
 * dictionary and the mode type. OnInit reads the upload data to split rewards into base and
 * sacrifice rows and to set the kill or stage display states. OnShown then may open the invite
 * window and plays the kill effects, so OnInit must run first: OnShown depends on _invited,
 * _killBoss, the particle systems and the toothed node that OnInit sets up. The button handlers
 * reload the main scene, optionally queuing the world map popup, or show either an alert or the
 * invite window depending on whether the friend-boss mode is closed.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using FairyGUI;
using Desc_Common;
using Desc_GameOver;

/// <summary>
/// 好友Boss战斗结算界面.
/// </summary>
public class GameOverFriendBossWindow : PopupWindow
{
    /// <summary>
    /// The UI source.
    /// </summary>
    private GameOverPVEUISource _uiSource;

    /// <summary>
    /// The user data.
    /// </summary>
    private Dictionary<string, object> _userData;

    /// <summary>
    /// The main node.
    /// </summary>
    private UI_GameOverFriendsBossNode _mainNode;

    /// <summary>
    /// The rewards.
    /// </summary>
    private List<object> _rewards;

    /// <summary>
    /// Invited FriendsBoss BattleScene
    /// </summary>
    private bool _invited;

    /// <summary>
    /// 战斗的模式类别
    /// </summary>
    private string _modeType;

    /// <summary>
    /// boss是否被击杀
    /// </summary>
    private bool _killBoss;

    /// <summary>
    /// Tooth Animation Node
    /// </summary>
    private ToothedSaNode _toothedSaNode;

    /// <summary>
    /// The new record particle node1.
    /// </summary>
    private ParticleSystem _newRecordParticleNode1;

    /// <summary>
    /// The new record particle node2.
    /// </summary>
    private ParticleSystem _newRecordParticleNode2;

    /// <summary>
    /// Initializes a new instance of the <see cref="GameOverFriendBossWindow"/> class.
    /// </summary>
    /// <param name="userData">User data.</param>
    /// <param name="modeType">Mode type.</param>
    public GameOverFriendBossWindow(Dictionary<string, object> userData, string modeType)
    {
        this.HadTopUI = false;
        // Registers a GameOverPVEUISource, whose Load adds the Desc_GameOver, Resource_GameOver
        // and Resource_Bmfont packages to the cache; Dispose removes the same three again.
        this._uiSource = new GameOverPVEUISource();
        this.AddUISource(this._uiSource);
        this._modeType = modeType;
        this._userData = userData;
        // _rewards starts empty and is filled in OnInit; the reward list renders one row per
        // entry.
        this._rewards = new List<object>();

        // OnInit casts contentPane to UI_GameOverFriendsBossNode, so this resource must produce
        // that generated type.
        this.PackageName = "Desc_GameOver";
        this.ResourceName = "GameOverFriendsBossNode";
    }

    /// <summary>
    /// Dispose this instance.
    /// </summary>
    public override void Dispose()
    {
        // Base disposal runs first, then the packages added by the UI source are removed from the
        // cache.
        base.Dispose();
        this._uiSource.RemovePackage();
    }

    /// <summary>
    /// 动画
    /// </summary>
    protected override void OnShown()
    {
        base.OnShown();

        // _invited is true in assistFriendBoss mode or after a boss kill (both set in OnInit), so
        // the invite window opens only when neither holds and the friend-boss mode is not closed.
        if (!this._invited)
        {
            if (!DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossModeData.Closed)
            {
                var window = new FriendBossInviteWindow();
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
            }
        }

        // Runs on every show, but does nothing unless OnInit found the boss killed.
        this.PlayNewRecordShowAnimation();
    }

    /// <summary>
    /// 播放新纪录动画.
    /// </summary>
    private void PlayNewRecordShowAnimation()
    {
        if (this._killBoss)
        {
            this._mainNode.m_newRecordParticleNode1.visible = true;
            this._newRecordParticleNode1.Play();
            this._mainNode.m_newRecordParticleNode2.visible = true;
            this._newRecordParticleNode2.Play();

            this._toothedSaNode.visible = true;
            this._toothedSaNode.PlayAnimation();

            // 文字动画
            var seq = DOTween.Sequence();
            // SetTarget lets DOTween calls that filter by target, such as killing all tweens of
            // this window, reach this sequence.
            seq.SetTarget(this);
            // Waits a third of a second, then shrinks m_text2 from the scale of 10 set in OnInit
            // down to 0.9 over 0.5/3 ≈ 0.167 s.
            seq.AppendInterval(0.33333334f);
            var t1 = this._mainNode.m_text2.TweenScale(new Vector2(0.9f, 0.9f), 0.5f / 3).SetEase(Ease.OutQuart);
            
            seq.Append(t1);
            
            // Then grows the text to 1.1 over 1/15 ≈ 0.067 s.
            var t2 = this._mainNode.m_text2.TweenScale(new Vector2(1.1f, 1.1f), 1f / 15).SetEase(Ease.OutQuart);
            seq.Append(t2);
            var t3 = this._mainNode.m_text2.TweenScale(new Vector2(1.1f, 1.1f), 1f / 15).SetEase(Ease.OutQuart);
            seq.Append(t3);


            // A separate sequence with the same third-of-a-second delay fades m_text2 from the
            // alpha 0 set in OnInit to 1, running alongside the scale steps.
            var seq1 = DOTween.Sequence();
            seq1.SetTarget(this);
            seq1.AppendInterval(0.33333334f);
            var t5 = this._mainNode.m_text2.TweenFade(1f, 0.5f / 3).SetEase(Ease.OutQuart);
            seq1.Append(t5);
        }
    }

    #region Private Methods

    /// <summary>
    /// 初始化界面
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();

        this._mainNode = this.contentPane as UI_GameOverFriendsBossNode;
        // The help button sits inside the nested help node, not directly on the main node.
        this._mainNode.m_homeButton.onClick.Add(this.HomeButtonEvent);
        this._mainNode.m_areaButton.onClick.Add(this.AreaButtonEvent);
        this._mainNode.m_helpNode.m_helpButton.onClick.Add(this.HelpButtonEvent);

        this._toothedSaNode = this._mainNode.m_toothedSaNode as ToothedSaNode;
        // Hidden until PlayNewRecordShowAnimation reveals it after a boss kill.
        this._toothedSaNode.visible = false;

        // 新纪录粒子
        this._newRecordParticleNode1 = ParticleSystem_Init.getParticleSystem("ParticleNewbest1", this._mainNode.m_newRecordParticleNode1);
        this._newRecordParticleNode1.Stop();
        this._mainNode.m_newRecordParticleNode1.visible = false;

        this._newRecordParticleNode2 = ParticleSystem_Init.getParticleSystem("ParticleNewbest2", this._mainNode.m_newRecordParticleNode2);
        this._newRecordParticleNode2.Stop();
        this._mainNode.m_newRecordParticleNode2.visible = false;

        // 奖励
        var uploadData = this._userData.dictionaryValue("uploadData", null);
        // Either sacrifice list may be missing; both are only used behind null checks below.
        var sacrificeStartRewards = uploadData.listValue("sacrificeStartReward", null);
        var sacrificeKillRewards = uploadData.listValue("sacrificeKillReward", null);
        var rewards = this._userData.listValue("rewards", null);
        if (rewards == null)
        {
            rewards = new List<object>();
        }

        // Each base reward count is reduced by every matching key in both sacrifice lists, leaving
        // only the non-sacrifice share. Example: 100 gold with 20 in start rewards and 30 in kill
        // rewards becomes 70, and the 20 and 30 entries are appended later as their own rows. A
        // key that appears twice in a sacrifice list is subtracted twice, and the result is not
        // clamped at zero.
        for (int i = 0; i < rewards.Count; i++)
        {
            var rewardDictionary = rewards[i].toDictionary(null);
            var itemKey = rewardDictionary.stringValue("key", null);
            int itemCount = rewardDictionary.intValue("count", 0);
            if (sacrificeStartRewards != null)
            {
                for (int j = 0; j < sacrificeStartRewards.Count; j++)
                {
                    Dictionary<string, object> startDictionary = sacrificeStartRewards.dictionaryValue(j);
                    if (itemKey.Equals(startDictionary.stringValue("key", null)))
                    {
                        itemCount -= startDictionary.intValue("count", 0);
                    }
                }
            }
            if (sacrificeKillRewards != null)
            {
                for (int k = 0; k < sacrificeKillRewards.Count; k++)
                {
                    Dictionary<string, object> killDictionary = sacrificeKillRewards.dictionaryValue(k);
                    if (itemKey.Equals(killDictionary.stringValue("key", null)))
                    {
                        itemCount -= killDictionary.intValue("count", 0);
                    }
                }
            }
            // Writes the reduced count back into rewardDictionary before adding it to _rewards.
            rewardDictionary["count"] = itemCount;
            this._rewards.Add(rewardDictionary);
        }
        // Sacrifice entries follow all base rewards, start ones before kill ones, which fixes the
        // row order of the list.
        if (sacrificeStartRewards != null)
        {
            this._rewards.AddRange(sacrificeStartRewards);
        }
        if (sacrificeKillRewards != null)
        {
            this._rewards.AddRange(sacrificeKillRewards);
        }

        // 是否击杀boss
        float bossHealth = uploadData.floatValue("bossHealth", 0f);
        // assistFriendBoss mode marks the window as invited, which suppresses the invite popup in
        // OnShown.
        if (this._modeType.Equals("assistFriendBoss"))
        {
            this._invited = true;
        }
        // A missing bossHealth reads as 0 and counts as a kill. On a kill, the text starts at
        // scale 10 and fully transparent, ready for the zoom-in and fade in
        // PlayNewRecordShowAnimation. Otherwise it is reset to normal size and shows the localized
        // stage number.
        if (bossHealth <= 0)
        {
            this._mainNode.m_killBossStatus.selectedPage = "YES";
            this._mainNode.m_status.selectedPage = "hadInvited";
            this._invited = true;
            this._killBoss = true;
            this._mainNode.m_text2.scale = new Vector2(10f, 10f);
            this._mainNode.m_text2.alpha = 0f;
        }
        else
        {
            this._mainNode.m_text2.scale = new Vector2(1f, 1f);
            this._mainNode.m_text2.alpha = 1f;
            this._mainNode.m_killBossStatus.selectedPage = "NO";
            int bossPassStage = uploadData.intValue("bossPassStage", 0);
            this._mainNode.m_text2.text = string.Format(Common.LocalizedStringForKey("第 {0} 阶段", true), bossPassStage);

            // The status page follows _invited, so assist mode shows hadInvited even when the boss
            // survives.
            if (this._invited)
            {
                this._mainNode.m_status.selectedPage = "hadInvited";
            }
            else
            {
                this._mainNode.m_status.selectedPage = "notInvited";
            }
        }

        // itemRenderer is assigned before numItems because setting numItems makes the FairyGUI
        // list create its rows and call the renderer for each.
        this._mainNode.m_rewardListNode.itemRenderer = this.RenderRewardListItem;
        this._mainNode.m_rewardListNode.numItems = this._rewards.Count;
    }

    /// <summary>
    /// 渲染奖励物品.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="obj">Object.</param>
    private void RenderRewardListItem(int index, GObject obj)
    {
        // index runs from 0 to numItems-1, matching _rewards; each row object is treated as a
        // FriendsBossItemNode.
        var rewardDictionary = this._rewards[index].toDictionary(null);
        var itemNode = obj as FriendsBossItemNode;
        itemNode.ReloadData(rewardDictionary);
    }

    /// <summary>
    /// 回到主界面.
    /// </summary>
    private void HomeButtonEvent()
    {
        // Turns off auto explore before reloading the EduMain scene.
        DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.IsAutoExplore = false;
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadTransitionScene(SceneManagerName.EduMain);
    }

    /// <summary>
    /// 地块选择.
    /// </summary>
    private void AreaButtonEvent()
    {
        // Queues the world-map popup option first, so it is pending when EduMain reloads.
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.AddPopupOption(PopupNodeOption.PopupNodeOptionWorldMap);
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadTransitionScene(SceneManagerName.EduMain);
    }

    /// <summary>
    /// 好友Boss说明.
    /// </summary>
    private void HelpButtonEvent()
    {
        // When the mode is closed, a localized alert with an OK button takes the place of the
        // invite window.
        if (DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossModeData.Closed)
        {
            var alertWindow = new AlertWindow(null, Common.LocalizedStringForKey("好友boss已结束", true), AlertWindowStatus.OkTitle, null, null);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alertWindow);
        }
        else
        {
            var window = new FriendBossInviteWindow();
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
        }
    }
    #endregion
}
