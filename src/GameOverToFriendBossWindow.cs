/*
 * Shows the friend-boss game-over results from the battle result dictionary and runs its reveal
 * animations as a chain. The constructor reads the result and records whether a monster was
 * carried. OnInit fills the score, bonus, high score and detail views, parks the detail node
 * off-screen and the area button below its place, locks the three buttons and registers
 * notification handlers. After a 1/3 s show delay, OnShown slides the content in and, if there is
 * a bonus, counts the score up before the new-record effect. The rest of the chain advances
 * through the registered notifications, ending with the gold-buff notification that unlocks the
 * buttons.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;

public class GameOverToFriendBossWindow : PopupWindow
{
    /// <summary>
    /// Loads the game-over UI packages for this window; it is registered in the constructor and
    /// released in Dispose.
    /// </summary>
    private GameOverPVEUISource _uiSource = new GameOverPVEUISource();
    private Dictionary<string, object> _userData;
    private Desc_GameOver.UI_GameOverFriendsBossMainNode _mainNode;
    private Desc_GameOver.GameOverDetailNode _detailNode;
    private Desc_Common.AdditionalBonusNode _bonus;
    private Vector2 _detailPoint;
    private Vector2 _areaButtonPoint;
    private int _score;
    /// <summary>
    /// Bonus amounts from uploadData. PlayScoreShowAddAnimation zeroes each one once it has been
    /// added to the label, so these fields also track count-up progress.
    /// </summary>
    private int _monsterAddScore;
    private int _shipAddScore;
    /// <summary>
    /// Read from updateHighestScore; decides whether the new-record text and effects replace the
    /// mode and history-high-score texts.
    /// </summary>
    private bool _hadNewRecord;
    private Desc_Common.ToothedSaNode _toothedSaNode;
    private ParticleSystem _newRecordParticleNode1;
    private ParticleSystem _newRecordParticleNode2;
    private bool _hadMonster;
    public string _modeType;

    public GameOverToFriendBossWindow(Dictionary<string, object> userData, string modeType)
    {
        HadTopUI = false;
        AddUISource(_uiSource);
        _modeType = modeType;
        _userData = userData;
        Dictionary<string, object> battleTeam = DictionaryConvert.dictionaryValue(_userData, "battleTeam");
        // A missing monsters list becomes an empty list, so _hadMonster is false rather than
        // throwing.
        List<MonsterInstanceData> monsters = DictionaryConvert.listValue<MonsterInstanceData>(battleTeam, "monsters", null) ?? new List<MonsterInstanceData>();
        _hadMonster = monsters.Count > 0;
        Common.Log("json " + JsonParse.SerializeObject(_userData));
        if (!_hadMonster)
        {
            Dictionary<string, object> friendTeamData = BattlePrepareDataHandler.Instance.GetFriendTeamData();
            // Without battle-team monsters, a friend-team monster still counts, but only when both
            // its instanceId and monsterId are nonzero.
            if (friendTeamData is { } &&
                friendTeamData["monster"] is MonsterInstanceData monsterInstanceData &&
                monsterInstanceData.instanceId != 0 &&
                monsterInstanceData.monsterId != 0)
            {
                Common.Log("携带宠物了");
                _hadMonster = true;
            }
        }
        PackageName = "Desc_GameOver";
        ResourceName = "GameOverFriendsBossMainNode";
    }

    public Desc_GameOver.UI_GameOverFriendsBossMainNode MainNode => _mainNode;

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as Desc_GameOver.UI_GameOverFriendsBossMainNode;
        _mainNode.m_homeButton.onClick.Add(HomeButtonEvent);
        _mainNode.m_areaButton.onClick.Add(AreaButtonEvent);
        _mainNode.m_helpButton.onClick.Add(HelpButtonEvent);
        // All three buttons stay untouchable until the GameOverPlayGoldBuffNotification handler
        // re-enables them at the end of the animation chain.
        _mainNode.m_homeButton.touchable = false;
        _mainNode.m_areaButton.touchable = false;
        _mainNode.m_helpButton.touchable = false;
        // The help button is hidden only in the assistFriendBoss mode.
        if (_modeType.Equals("assistFriendBoss"))
        {
            _mainNode.m_helpButton.visible = false;
        }
        else
        {
            _mainNode.m_helpButton.visible = true;
        }
        _detailNode = _mainNode.m_detailNode as Desc_GameOver.GameOverDetailNode;
        _detailNode.CanTouchInfo = false;
        _detailNode.ReloadData(_userData);
        _bonus = _mainNode.m_bonus as Desc_Common.AdditionalBonusNode;
        _toothedSaNode = _mainNode.m_toothedSaNode as Desc_Common.ToothedSaNode;
        _toothedSaNode.visible = false;
        // Both new-record particle systems are created stopped and their holders hidden;
        // PlayNewRecordShowAnimation shows and starts them.
        _newRecordParticleNode1 = ParticleSystem_Init.getParticleSystem(
            "ParticleNewbest1",
            _mainNode.m_newRecordParticleNode1
        );
        _newRecordParticleNode1.Stop();
        _mainNode.m_newRecordParticleNode1.visible = false;
        _newRecordParticleNode2 = ParticleSystem_Init.getParticleSystem(
            "ParticleNewbest2",
            _mainNode.m_newRecordParticleNode2
        );
        _newRecordParticleNode2.Stop();
        _mainNode.m_newRecordParticleNode2.visible = false;
        int highestScore = BattleDataHandler.Instance.FriendBossHighestScore;
        _mainNode.m_historyHighScoreText.text = string.Format(
            Common.LocalizedStringForKey("{0}{1}"),
            Common.LocalizedStringForKey("历史最高分："),
            ObjectConvert.toString(highestScore)
        );
        _hadNewRecord = DictionaryConvert.boolValue(_userData, "updateHighestScore", defaultValue: false);
        _mainNode.m_newRecord.visible = _hadNewRecord;
        _mainNode.m_modeText.visible = !_hadNewRecord;
        _mainNode.m_historyHighScoreText.visible = !_hadNewRecord;
        // The new-record badge starts ten times larger and fully transparent so
        // PlayNewRecordShowAnimation can shrink and fade it in.
        _mainNode.m_newRecord.scale = new Vector2(10f, 10f);
        _mainNode.m_newRecord.alpha = 0f;
        _monsterAddScore = DictionaryConvert.intValue(
            DictionaryConvert.dictionaryValue(_userData, "uploadData"),
            "monsterAddScore"
        );
        _shipAddScore = DictionaryConvert.intValue(
            DictionaryConvert.dictionaryValue(_userData, "uploadData"),
            "shipAddScore"
        );
        // The bonus node shows only if either bonus is positive; OnShown uses its visibility to
        // choose between the score count-up and going straight to the new-record effect.
        if (_monsterAddScore > 0 || _shipAddScore > 0)
        {
            _bonus.visible = true;
            _bonus.ReloadView(_monsterAddScore, _shipAddScore);
        }
        else
        {
            _bonus.visible = false;
        }
        _score = DictionaryConvert.intValue(
            DictionaryConvert.dictionaryValue(_userData, "uploadData"),
            "score"
        );
        // The label starts at the score without bonuses. For example, score 1250 with monster 200
        // and ship 50 shows 1000, and the count-up later brings it back to 1250.
        int baseScore = _score - _monsterAddScore - _shipAddScore;
        _mainNode.m_scoreLabel.text = ObjectConvert.toString(baseScore);
        // Remember the laid-out positions, then move the detail node one width to the left and the
        // area button 250 lower, so the show-in tweens return them to these points.
        _detailPoint = _detailNode.xy;
        _areaButtonPoint = _mainNode.m_areaButton.xy;
        _detailNode.x = -_mainNode.actualWidth;
        _mainNode.m_areaButton.y = _areaButtonPoint.y + 250f;
        // When the detail node finishes playing, the area button bounces and then the team exp
        // step runs.
        NotificationCenter.Default.Register(Desc_GameOver.GameOverDetailNodeNotification.GameOverDetailNodePlayEndNotification,
            this,
            _ => { PlayButtonShowInAnimation(); }
        );
        // When the exp animation notification arrives, the gold-buff animation plays next.
        NotificationCenter.Default.Register("GameOverPlayExpAnimationNotification",
            this,
            _ => { PlayGoldBuff(); }
        );
        // Last step of the chain: unlock the buttons and detail info and notify the guide. Then,
        // only when no guide is running, open the hero level-up window for a nonzero relay hero.
        NotificationCenter.Default.Register("GameOverPlayGoldBuffNotification",
            this,
            _ =>
            {
                _mainNode.m_homeButton.touchable = true;
                _mainNode.m_areaButton.touchable = true;
                _mainNode.m_helpButton.touchable = true;
                _detailNode.CanTouchInfo = true;
                NotificationCenter.Default.Post("GuideStepInWaitGameOverAnimationNotification");
                if (!GuideDataHandler.Instance.IsGuiding)
                {
                    int relayHeroId = HeroRelayDataHandler.Instance.BattleRelayHeroId;
                    if (relayHeroId != 0)
                    {
                        HeroUpMainWindow heroUpMainWindow = new HeroUpMainWindow(relayHeroId);
                        PopupDataHandler.Instance.ShowWindow(heroUpMainWindow);
                    }
                }
            }
        );
        NotificationCenter.Default.Register("GameOverRegisterNotification",
            this,
            _ => { NotificationCenter.Default.Post("GuideStepInWaitGameOverPveAnimationNotification"); }
        );
    }

    /// <summary>
    /// Replaces the default show animation with a 1/3 s wait before OnShown.
    /// </summary>
    protected override void DoShowAnimation()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.SetTarget(this);
        sequence.AppendInterval(1f / 3f);
        sequence.OnComplete(OnShown);
    }

    private void PlayGoldBuff()
    {
        _detailNode.PlayGoldBuffAnimation();
    }

    protected override void OnShown()
    {
        base.OnShown();
        _detailNode.UpdateStatus(Desc_GameOver.GameOverDetailNode.TransformEndStatus);
        PlayDetailNodeShowInAndHomeButton();
        // Both branches end in PlayNewRecordShowAnimation; the bonus branch first counts the bonus
        // into the score label.
        if (_bonus.visible)
        {
            _bonus.PlayShowAnimation();
            PlayScoreShowAddAnimation();
        }
        else
        {
            PlayNewRecordShowAnimation();
        }
    }

    /// <summary>
    /// Each call pulses the score label to 1.1 and back (about 1/15 s per step), then adds one
    /// pending bonus and zeroes it. The monster bonus comes first and recurses if a ship bonus
    /// remains: 1000 + 200 + 50 takes two pulses, 1000 to 1200 to 1250, and then the new-record
    /// effect plays.
    /// </summary>
    private void PlayScoreShowAddAnimation()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.SetTarget(this);
        Tween t =
            _mainNode.m_scoreLabel.TweenScale(new Vector2(1.1f, 1.1f), 0.0666666666f)
                .SetEase(Ease.InOutSine);
        sequence.Append(t);
        Tween t2 =
            _mainNode.m_scoreLabel.TweenScale(new Vector2(1f, 1f), 0.0666666666f)
                .SetEase(Ease.InOutSine);
        sequence.Append(t2);
        sequence.OnComplete(() =>
        {
            if (_monsterAddScore > 0)
            {
                // The label text is parsed back to an int, so the running total lives in the label
                // itself.
                int labelScore = ObjectConvert.toInt(_mainNode.m_scoreLabel.text);
                _mainNode.m_scoreLabel.text = ObjectConvert.toString(labelScore + _monsterAddScore);
                _monsterAddScore = 0;
                if (_shipAddScore > 0)
                {
                    PlayScoreShowAddAnimation();
                }
                else
                {
                    PlayNewRecordShowAnimation();
                }
            }
            else if (_shipAddScore > 0)
            {
                int labelScore = ObjectConvert.toInt(_mainNode.m_scoreLabel.text);
                _mainNode.m_scoreLabel.text = ObjectConvert.toString(labelScore + _shipAddScore);
                _shipAddScore = 0;
                PlayNewRecordShowAnimation();
            }
        });
    }

    /// <summary>
    /// Does nothing without a new record. Otherwise it starts the particles and the toothed node,
    /// and two parallel sequences on the badge both wait 1/3 s: one scales it from 10 down to 0.9
    /// over 1/6 s and then to 1.1, and the other fades it to full alpha over the same 1/6 s.
    /// </summary>
    private void PlayNewRecordShowAnimation()
    {
        if (_hadNewRecord)
        {
            _mainNode.m_newRecordParticleNode1.visible = true;
            _newRecordParticleNode1.Play();
            _mainNode.m_newRecordParticleNode2.visible = true;
            _newRecordParticleNode2.Play();
            _toothedSaNode.visible = true;
            _toothedSaNode.PlayAnimation();
            Sequence sequence = DOTween.Sequence();
            sequence.SetTarget(this);
            sequence.AppendInterval(1f / 3f);
            Tween t =
                _mainNode.m_newRecord.TweenScale(new Vector2(0.9f, 0.9f), 1f / 6f)
                    .SetEase(Ease.InOutSine);
            sequence.Append(t);
            Tween t2 =
                _mainNode.m_newRecord.TweenScale(new Vector2(1.1f, 1.1f), 0.0666666666f)
                    .SetEase(Ease.InOutSine);
            sequence.Append(t2);
            Tween t3 =
                _mainNode.m_newRecord.TweenScale(new Vector2(1.1f, 1.1f), 0.0666666666f)
                    .SetEase(Ease.InOutSine);
            sequence.Append(t3);
            Sequence fadeSequence = DOTween.Sequence();
            fadeSequence.SetTarget(this);
            fadeSequence.AppendInterval(1f / 3f);
            Tween t4 =
                _mainNode.m_newRecord.TweenFade(1f, 1f / 6f)
                    .SetEase(Ease.InOutSine);
            fadeSequence.Append(t4);
        }
    }

    /// <summary>
    /// Runs in order: the detail node slides back to its x in 1/6 s, then the area button rises 20
    /// above its point and settles back, 1/6 s each. Only after that do the team show-in, coin end
    /// and exp step start.
    /// </summary>
    private void PlayDetailNodeShowInAndHomeButton()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.SetTarget(this);
        Tween t =
            _detailNode.TweenMoveX(_detailPoint.x, 1f / 6f)
                .SetEase(Ease.InOutSine);
        sequence.Append(t);
        Tween t2 =
            _mainNode.m_areaButton.TweenMoveY(_areaButtonPoint.y - 20f, 1f / 6f)
                .SetEase(Ease.InOutSine);
        sequence.Append(t2);
        Tween t3 =
            _mainNode.m_areaButton.TweenMoveY(_areaButtonPoint.y, 1f / 6f)
                .SetEase(Ease.InOutSine);
        sequence.Append(t3);
        sequence.OnComplete(() =>
        {
            _detailNode.PlayTeamShowInAnimation();
            _detailNode.TransformCoinMoveEnd();
            PlayTeamShowExpAnimation();
        });
    }

    private void PlayDetailNodeShowInAnimation()
    {
        _detailNode.TweenMoveX(_detailPoint.x, 1f / 6f).SetEase(Ease.InOutSine)
            .OnComplete(DetailShowInAnimationEnd);
    }

    /// <summary>
    /// The same button bounce as in PlayDetailNodeShowInAndHomeButton, without the detail slide,
    /// followed by the exp step.
    /// </summary>
    private void PlayButtonShowInAnimation()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.SetTarget(this);
        Tween t =
            _mainNode.m_areaButton.TweenMoveY(_areaButtonPoint.y - 20f, 1f / 6f)
                .SetEase(Ease.InOutSine);
        sequence.Append(t);
        Tween t2 =
            _mainNode.m_areaButton.TweenMoveY(_areaButtonPoint.y, 1f / 6f)
                .SetEase(Ease.InOutSine);
        sequence.Append(t2);
        sequence.OnComplete(PlayTeamShowExpAnimation);
    }

    private void DetailShowInAnimationEnd()
    {
        _detailNode.m_transformNode.m_status.selectedPage = "win";
        _detailNode.PlayTransformAnimation();
    }

    /// <summary>
    /// With no heroes in the battle team, the exp step is skipped and the gold buff plays directly.
    /// Otherwise the team exp animation is requested by notification, and the
    /// GameOverPlayExpAnimationNotification handler registered in OnInit plays the gold buff when
    /// that notification arrives.
    /// </summary>
    private void PlayTeamShowExpAnimation()
    {
        Dictionary<string, object> battleTeam = DictionaryConvert.dictionaryValue(_userData, "battleTeam");
        List<EduHeroData> heros = DictionaryConvert.listValue<EduHeroData>(battleTeam, "heros");
        if (heros == null || heros.Count == 0)
        {
            PlayGoldBuff();
        }
        else
        {
            NotificationCenter.Default.Post(GameOverTeamNodeUINotificationName.PlayGameOverTeamNodeUIShowExp);
        }
    }

    /// <summary>
    /// Returns to the main scene with auto explore turned off.
    /// </summary>
    private void HomeButtonEvent()
    {
        NotificationCenter.Default.Post("GuideInHideGesturesNotification");
        PopupDataHandler.Instance.HideAllWindow();
        AreaDataHandler.Instance.IsAutoExplore = false;
        PopupDataHandler.Instance.ReloadTransitionScene(SceneManagerName.EduMain);
    }

    /// <summary>
    /// Queues the world-map popup option before reloading the main scene.
    /// </summary>
    private void AreaButtonEvent()
    {
        NotificationCenter.Default.Post("GuideInHideGesturesNotification");
        PopupDataHandler.Instance.HideAllWindow();
        PopupDataHandler.Instance.AddPopupOption(PopupNodeOption.PopupNodeOptionWorldMap);
        PopupDataHandler.Instance.ReloadTransitionScene(SceneManagerName.EduMain);
    }

    private void HelpButtonEvent()
    {
        // A closed friend-boss mode gets an alert instead of the invite window.
        if (BattleDataHandler.Instance.FriendBossModeData.Closed)
        {
            AlertWindow alertWindow = new AlertWindow(null, Common.LocalizedStringForKey("好友boss已结束"));
            PopupDataHandler.Instance.ShowWindow(alertWindow);
        }
        else
        {
            FriendBossInviteWindow friendBossInviteWindow = new FriendBossInviteWindow();
            PopupDataHandler.Instance.ShowWindow(friendBossInviteWindow);
        }
    }
}
