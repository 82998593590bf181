/*
 * Shows the end-of-match result popup for a PVP battle and plays its reveal as a chain of DOTween
 * sequences plus a Spine animation. The constructor reads the battle team from the user data to
 * decide whether a monster was brought, falling back to the friend team, and names the FairyGUI
 * package and component to load. After the show delay, OnShown fades the mask and
 * PlayStartAnimation starts several timed sequences at once: the result box animation, a pulse of
 * the results panel that leads into bonus score counting or the new-record pulse, the gold pulse,
 * and the emotion appear and stay steps. The skip button slides in the detail panel for the win or
 * lose transform.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using Spine;
using Spine.Unity;
using QuavoLin.NotificationCenter;
using System.Collections.Generic;

public class GameOverPVPWindow : PopupWindow
{
    /// <summary>
    /// Created and registered in the constructor, and its package is removed in Dispose.
    /// </summary>
    private GameOverPVPUISource _uiSource;
    private Dictionary<string, object> _userData;

    // UI
    private Desc_GameOver.UI_GameOverPVPNode _mainNode;
    private Desc_GameOver.GameOverDetailNode _detailNode;

    private Desc_Common.AdditionalBonusTopNode _bonus;

    private Desc_EmotionUI.EmotionNode _blueEmotionNode;
    private Desc_EmotionUI.EmotionNode _redEmotionNode;

    /// <summary>
    /// Resting X of the detail panel, used as the slide-in target.
    /// </summary>
    private Vector2 _detailPoint;
    /// <summary>
    /// Resting Y of the area button. The bounce goes 20 units above it and returns to it.
    /// </summary>
    private Vector2 _homeButtonPoint;

    private bool _victory;
    private int _score;
    /// <summary>
    /// Pending bonus points not yet added to the blue score label. Each is set to 0 once it has
    /// been added, which is how the score chain knows what is left.
    /// </summary>
    private int _monsterAddScore;
    private int _shipAddScore;

    private SkeletonAnimation _boxGoldSa;
    private SkeletonAnimation _loserSa;

    /// <summary>
    /// True when the battle team has at least one monster, or when the friend team carries a
    /// monster with nonzero instance and monster ids.
    /// </summary>
    private bool _hadMonster;

    public GameOverPVPWindow(Dictionary<string, object> userData)
    {
        HadTopUI = false;

        _uiSource = new GameOverPVPUISource();
        AddUISource(_uiSource);

        _userData = userData;
        // The "monsters" count is read straight from the result, so this path expects the list to
        // be present.
        Dictionary<string, object> battleTeam = DictionaryConvert.dictionaryValue<string, object>(_userData, "battleTeam");
        List<MonsterInstanceData> monsterInstanceDatas = DictionaryConvert.listValue<MonsterInstanceData>(battleTeam, "monsters");
        _hadMonster = monsterInstanceDatas.Count > 0;
        if (monsterInstanceDatas.Count > 0)
        {
            Common.Log("携带宠物了");
        }

        Common.Log("json " + JsonParse.SerializeObject(_userData));
        if (!_hadMonster)
        {
            // Only checked when the player's own team has no monster.
            Dictionary<string, object> friendData = BattlePrepareDataHandler.Instance.GetFriendTeamData();
            if (friendData != null)
            {
                // The Dictionary indexer throws if the "monster" key is absent. The `as` cast
                // gives null for a value of another type, which the next check rejects.
                MonsterInstanceData monsterInstanceData = friendData["monster"] as MonsterInstanceData;
                if (monsterInstanceData != null && monsterInstanceData.instanceId != 0 && monsterInstanceData.monsterId != 0)
                {
                    Common.Log("携带宠物了");
                    _hadMonster = true;
                }
            }
        }
        

        PackageName = "Desc_GameOver";
        ResourceName = "GameOverPVPNode";
    }

    public override void Dispose()
    {
        // Unregisters the timer callback before the package is removed, so it does not fire on a
        // disposed window.
        Timers.inst.Remove(UpdateInvalidateBatchingState);
        _uiSource.RemovePackage();

        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
    }

    private void UpdateInvalidateBatchingState(object param)
    {
        InvalidateBatchingState();
    }

    private void PlayButtonShowInAnimation()
    {
        Sequence sequence = DOTween.Sequence();
        // Every sequence is targeted at the window, so DOTween can find or kill them by this
        // target.
        sequence.SetTarget(this);
        // Two legs of about 0.167 s each (0.2 / 1.2): up 20 units, then back to the resting Y. On
        // completion the team experience step follows.
        Tween tween1 = _mainNode.m_areaButton.TweenMoveY(_homeButtonPoint.y - 20, 0.2f / 1.2f).SetEase(Ease.InOutSine);
        sequence.Append(tween1);

        Tween tween2 = _mainNode.m_areaButton.TweenMoveY(_homeButtonPoint.y, 0.2f / 1.2f).SetEase(Ease.InOutSine);
        sequence.Append(tween2);

        sequence.OnComplete(PlayTeamShowExpAnimation);
    }

    protected override void DoShowAnimation()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.SetTarget(this);
        // Waits about 0.333 s (0.2 / 0.6) before OnShown runs.
        sequence.AppendInterval(0.2f / 0.6f);
        sequence.OnComplete(OnShown);
    }

    protected override void OnShown()
    {
        base.OnShown();

        Sequence sequence = DOTween.Sequence();
        sequence.SetTarget(this);
        // Fades the mask out over 0.1 s. It is hidden outright in PlayStartAnimation once the fade
        // completes.
        Tween tween = _mainNode.m_maskNode.TweenFade(0, 0.1f);
        sequence.Append(tween);
        sequence.OnComplete(PlayStartAnimation);
    }

    private void PlayStartAnimation()
    {
        _mainNode.m_maskNode.visible = false;

        // The default skin is the defeat one, and victory swaps it. The gold pulse also waits
        // longer after a defeat: 100 / 30 ≈ 3.33 s, against 60 / 30 = 2 s for a victory.
        string skinName = "ui2_1";
        if (_victory)
        {
            skinName = "ui1_1";
            Sequence sequence1 = DOTween.Sequence();
            sequence1.SetTarget(this);
            sequence1.AppendInterval(60.0f / 30);
            sequence1.OnComplete(PlayGetGoldAnimation);        }
        else
        {
            Sequence sequence1 = DOTween.Sequence();
            sequence1.SetTarget(this);
            sequence1.AppendInterval(100.0f/30);
            sequence1.OnComplete(PlayGetGoldAnimation);        }

        // Runs once the box animation on track 0 finishes without looping. It then loops each
        // present emotion (-1), opens the hero popup, and only then makes the full button
        // touchable.
        _boxGoldSa.setAnimationForTrack(0, skinName, false, 0).Complete += (TrackEntry trackEntry) =>
            {
                if (_blueEmotionNode.ItemId != 0)
                {
                    _blueEmotionNode.PlayStayAnimation(-1);
                }
                if (_redEmotionNode.ItemId != 0)
                {
                    _redEmotionNode.PlayStayAnimation(-1);
                }

                int heroId = HeroRelayDataHandler.Instance.BattleRelayHeroId;
                // A relayed hero id opens its upgrade window. Otherwise the window opens with id
                // 0, but only after a defeat.
                if (heroId != 0)
                {
                    HeroUpMainWindow window = new HeroUpMainWindow(heroId);
                    PopupDataHandler.Instance.ShowWindow(window);
                } else 
                {
                    if (!_victory)
                    {
                        HeroUpMainWindow window = new HeroUpMainWindow(0);
                        PopupDataHandler.Instance.ShowWindow(window);
                    }

                }

                _mainNode.m_fullButton.touchable = true;
            };
        Sequence sequence2 = DOTween.Sequence();
        sequence2.SetTarget(this);
        // Pulses the results panel to 1.1 and back in 0.1 s steps. When the bonus node is visible,
        // score counting follows; otherwise the flow goes straight to the new-record pulse.
        Tween tween2 = _mainNode.m_resultsNode.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine);
        sequence2.Append(tween2);

        Tween tween3 = _mainNode.m_resultsNode.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.InOutSine);
        sequence2.Append(tween3);

        sequence2.OnComplete(
            () =>
            {
                if (_bonus.visible)
                {
                    _bonus.PlayShowAnimation();
                    PlayScoreShowAddAnimation();
                }
                else
                {
                    PlayNewRecordShowAnimation();
                }
            });

        Sequence sequence3 = DOTween.Sequence();
        sequence3.SetTarget(this);
        // The emotion steps are timed from this call, not chained: they appear at 0.5 s and switch
        // to the stay animation at 3 s.
        sequence3.AppendInterval(0.5f);
        sequence3.OnComplete(PlayAppearEmotionAnimation);

        Sequence sequence4 = DOTween.Sequence();
        sequence4.SetTarget(this);
        sequence4.AppendInterval(3.0f);
        sequence4.OnComplete(PlayStayEmotionAnimation);
    }

    private void PlayScoreShowAddAnimation()
    {
        Sequence sequence1 = DOTween.Sequence();
        sequence1.SetTarget(this);
        // Each leg takes about 0.067 s (0.2 / 3). The label is bumped once per pending bonus.
        Tween tween1 = _mainNode.m_resultsNode.m_blueScoreLabel.TweenScale(new Vector2(1.1f, 1.1f), 0.2f / 3).SetEase(Ease.InOutSine);
        sequence1.Append(tween1);

        Tween tween2 = _mainNode.m_resultsNode.m_blueScoreLabel.TweenScale(new Vector2(1, 1), 0.2f / 3).SetEase(Ease.InOutSine);
        sequence1.Append(tween2);

        sequence1.OnComplete(
            () =>
            {
                PlayScoreShowAddAnimationEnd();
            });
    }

    private void PlayScoreShowAddAnimationEnd()
    {
        // Adds the monster bonus first, then pulses again if a ship bonus remains. For example,
        // with a label of "100", monster bonus 20 and ship bonus 5, the first pass shows "120" and
        // the second shows "125", then the new-record pulse runs. When both bonuses are 0, neither
        // branch runs and nothing follows.
        if (_monsterAddScore > 0)
        {
            int curScore = ObjectConvert.toInt(_mainNode.m_resultsNode.m_blueScoreLabel.text, 0);
            _mainNode.m_resultsNode.m_blueScoreLabel.text = ObjectConvert.toString(curScore + _monsterAddScore);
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
            int curScore = ObjectConvert.toInt(_mainNode.m_resultsNode.m_blueScoreLabel.text, 0);
            _mainNode.m_resultsNode.m_blueScoreLabel.text = ObjectConvert.toString(curScore + _shipAddScore);
            _shipAddScore = 0;
            PlayNewRecordShowAnimation();
        }
    }

    private void PlayNewRecordShowAnimation()
    {
        // Only pulses when the new-record badge was made visible.
        if (_mainNode.m_resultsNode.m_newRecord.visible)
        {
            Sequence sequence1 = DOTween.Sequence();
            sequence1.SetTarget(this);
            Tween tween1 = _mainNode.m_resultsNode.m_newRecord.TweenScale(new Vector2(1.1f, 1.1f), 0.2f / 3).SetEase(Ease.InOutSine);
            sequence1.Append(tween1);

            Tween tween2 = _mainNode.m_resultsNode.m_newRecord.TweenScale(new Vector2(1, 1), 0.2f / 3).SetEase(Ease.InOutSine);
            sequence1.Append(tween2);
        }
    }

    private void PlayGetGoldAnimation()
    {
        Sequence sequence1 = DOTween.Sequence();
        sequence1.SetTarget(this);
        Tween tween1 = _mainNode.m_getGoldNode.TweenScale(new Vector2(1.1f, 1.1f), 0.2f / 3).SetEase(Ease.InOutSine);
        sequence1.Append(tween1);

        Tween tween2 = _mainNode.m_getGoldNode.TweenScale(new Vector2(1, 1), 0.2f / 3).SetEase(Ease.InOutSine);
        sequence1.Append(tween2);
    }

    private void PlayAppearEmotionAnimation()
    {
        if (_blueEmotionNode.ItemId != 0)
        {
            // Emotions with ItemId 0 are treated as absent and skipped here and in the other
            // emotion steps.
            _blueEmotionNode.PlayAppearAnimation(100f);
        }

        if (_redEmotionNode.ItemId != 0)
        {
            _redEmotionNode.PlayAppearAnimation(100f);
        }
    }

    private void PlayStayEmotionAnimation()
    {
        if (_blueEmotionNode.ItemId != 0)
        {
            _blueEmotionNode.PlayStayAnimation();
        }

        if (_redEmotionNode.ItemId != 0)
        {
            _redEmotionNode.PlayStayAnimation();
        }
    }

    private void PlayDetailNodeShowInAnimation()
    {
        // Hides the gold node and both emotions, and blocks the full button, before the detail
        // panel slides in over about 0.167 s.
        _mainNode.m_getGoldNode.visible = false;
        _mainNode.m_fullButton.touchable = false;
        _blueEmotionNode.visible = false;
        _redEmotionNode.visible = false;

        _detailNode.TweenMoveX(_detailPoint.x, 0.2f/1.2f).SetEase(Ease.InOutSine).OnComplete(DetailShowInAnimationEnd);
    }

    private void DetailShowInAnimationEnd()
    {
        if (_victory)
        {
            // The page is chosen only after the slide ends, right before the transform animation
            // plays.
            _detailNode.m_transformNode.m_status.selectedPage = "win";
        }
        else
        {
            _detailNode.m_transformNode.m_status.selectedPage = "lose";
            
        }
        _detailNode.PlayTransformAnimation();
    }

    private void PlayTeamShowExpAnimation()
    {
        // Tells the team nodes to show experience. With no heroes in the team, a second
        // notification is posted so listeners still receive an experience-animation event.
        NotificationCenter.Default.Post(GameOverTeamNodeUINotificationName.PlayGameOverTeamNodeUIShowExp);

        Dictionary<string, object> battleTeam = DictionaryConvert.dictionaryValue<string, object>(_userData, "battleTeam");
        List<EduHeroData> heroDataList = DictionaryConvert.listValue<EduHeroData>(battleTeam, "heros");
        if (heroDataList == null || heroDataList.Count == 0)
        {
            NotificationCenter.Default.Post("GameOverPlayExpAnimationNotification", null);
        }
    }

    #region 按钮事件
    private void HomeButtonEvent()
    {
        // Turns off auto-explore before returning to the main scene.
        AreaDataHandler.Instance.IsAutoExplore = false;
        PopupDataHandler.Instance.ReloadTransitionScene(SceneManagerName.EduMain);
    }

    private void AreaButtonEvent()
    {
        // Queues the world map popup option first, then reloads the main scene.
        PopupDataHandler.Instance.AddPopupOption(PopupNodeOption.PopupNodeOptionWorldMap);
        PopupDataHandler.Instance.ReloadTransitionScene(SceneManagerName.EduMain);
    }
    #endregion

    private void SkipButtonEvent()
    {
        // Blocks further taps before starting the detail slide-in, which blocks the button again
        // itself.
        _mainNode.m_fullButton.touchable = false;

        PlayDetailNodeShowInAnimation();
    }
}
