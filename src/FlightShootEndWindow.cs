/*
 * Builds and animates the popup shown at the end of a flight-shoot run, with the score, the best
 * score, a kill-based reward progress strip, item rewards and the team's experience gain. The
 * constructor splits the result dictionary into two experience totals and a list of item rewards.
 * OnInit binds the FairyGUI nodes, hides or zeroes everything that will animate in, and builds the
 * progress rows. Showing then runs a chain of DOTween sequences: a score pulse, a progress scroll
 * with bar fills, then OnShown's reward and growth entrance, which posts the notification that
 * plays the exp bars. When GameOverPlayExpAnimationNotification arrives, the three buttons pop in
 * and only then become touchable.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class FlightShootEndWindow : PopupWindow
{
    /// <summary>
    /// Registered as a UI source in the constructor; its package is removed after base disposal in
    /// Dispose.
    /// </summary>
    private FlightShootUISource _uiSource;
    private FlightShootUI.UI_FlightShootEndMainNode _mainNode;
    private Dictionary<string, object> _userData;
    private Desc_Common.ToothedSaNode _toothedSaNode;
    private Desc_CommonDashAndFriend.DashRewardMaskNode _dashRewardMaskNode;
    /// <summary>
    /// Both particle systems are stopped and hidden in OnInit and are played only when the result
    /// reports a new best score.
    /// </summary>
    private ParticleSystem _newRecordParticleNode1;
    private ParticleSystem _newRecordParticleNode2;
    /// <summary>
    /// Read from the result's "updateHighestScore" flag, not worked out by comparing _score with
    /// _historyScore.
    /// </summary>
    private bool _hadNewRecord;
    private int _score;
    private int _historyScore;
    /// <summary>
    /// Item rewards from the result, excluding the "resourceHeroExp" and "resourceMonsterExp"
    /// entries, which go to _heroExp and _monsterExp instead.
    /// </summary>
    private List<object> _rewardList = new List<object>();
    /// <summary>
    /// Rows of the progress list in display order: a "null" spacer, the "flightShoot" node, one row
    /// per reward tier, then a "null2" spacer, so row index equals list child index and a tier i
    /// sits at index i + 2.
    /// </summary>
    private List<Dictionary<string, object>> _spaceShipDashRewardList;
    /// <summary>
    /// Reward tier dictionaries from BattleDataHandler; UpdateSpaceShipDashRewardList writes isGet,
    /// isEnd and isPlayed into these same dictionaries.
    /// </summary>
    private List<Dictionary<string, object>> _dashRewardList;
    private GList _listNode;
    /// <summary>
    /// Pixel widths of the flight-shoot node, a normal tier cell and the last tier cell;
    /// GetGotoNodeX adds them up to find scroll targets, so they must match the laid-out
    /// components.
    /// </summary>
    private float _spaceShipInfoW = 723f;
    private float _spaceShipRewardW = 742f;
    private float _spaceShipRewardEndW = 368f;
    /// <summary>
    /// Widths given to the leading and trailing spacer rows, set by UpdateCellSize from the list
    /// width.
    /// </summary>
    private float _nullSizeW;
    private float _null2SizeW;
    /// <summary>
    /// Index of the last reward tier whose maxCount the kill count reaches, or -1 if none; the
    /// progress scroll stops at this tier.
    /// </summary>
    private int _rollIndex;
    /// <summary>
    /// True when the run scored or killed at least one boss; decides whether the flight-shoot node
    /// counts as reached.
    /// </summary>
    private bool _hadScore;
    /// <summary>
    /// Seconds per cell for both the scroll step and the bar fill, and the stagger between
    /// consecutive cells.
    /// </summary>
    private float _frameTime = 0.4f;
    /// <summary>
    /// One entry per scroll stop, for index -1 (the flight-shoot node) up to the last tier: x is
    /// the scroll position from GetGotoNodeX and y is the list child index stored as a float.
    /// </summary>
    private List<Vector2> _cellXList;
    private int _killCount;
    private List<EduHeroData> _heros;
    private List<MonsterInstanceData> _monsters;
    private int _heroExp;
    private int _monsterExp;
    /// <summary>
    /// Guards EndAnimationHandler so the button entrance runs at most once, however often the
    /// notification arrives.
    /// </summary>
    private bool _playEnd;

    public FlightShootEndWindow(Dictionary<string, object> userData) : base()
    {
        _uiSource = new FlightShootUISource();
        AddUISource(_uiSource);

        PackageName = "FlightShootUI";
        ResourceName = "FlightShootEndMainNode";
        _userData = userData;
        Common.Log("FlightShootEndWindow " + JsonParse.SerializeObject(userData));

        // The boss kill count from the uploaded result drives which reward tiers count as reached.
        var uploadData = DictionaryConvert.dictionaryValue<string, object>(userData, "uploadData");
        _killCount = DictionaryConvert.intValue<string, object>(uploadData, "killBossCount");

        var battleTeam = DictionaryConvert.dictionaryValue<string, object>(_userData, "battleTeam");
        var monsters = DictionaryConvert.listValue<MonsterInstanceData>(battleTeam, "monsters");
        if (monsters == null)
        {
            monsters = new List<MonsterInstanceData>();
        }

        // Each reward is a dictionary with "key" and "count". For example, rewards
        // [{resourceHeroExp,30},{gold,100}] leave _heroExp = 30 and _rewardList holding only the
        // gold entry.
        _rewardList.Clear();
        List<object> rewards = DictionaryConvert.listValue<string, object>(userData, "rewards");
        foreach (object rewardObject in rewards)
        {
            var reward = ObjectConvert.toDictionary(rewardObject, null);
            var key = DictionaryConvert.stringValue<string, object>(reward, "key");
            var count = DictionaryConvert.intValue<string, object>(reward, "count");
            if (key.Equals("resourceHeroExp"))
            {
                this._heroExp = count;
            }
            else if (key.Equals("resourceMonsterExp"))
            {
                this._monsterExp = count;
            }
            else
            {
                _rewardList.Add(reward);
            }
        }

        // Filled later by UpdateSpaceShipDashRewardList, which runs from OnInit.
        _cellXList = new List<Vector2>();
    }

    public FlightShootUI.UI_FlightShootEndMainNode MainNode
    {
        get
        {
            return _mainNode;
        }
    }

    public GList ListNode
    {
        get
        {
            return _listNode;
        }
    }

    /// <summary>
    /// The package is removed only after base.Dispose has torn down the window content that uses
    /// it.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        _uiSource.RemovePackage();
    }

    /// <summary>
    /// Called once the content pane exists. It must bind every node before
    /// UpdateSpaceShipDashRewardList, because that method reads _listNode's size and sets the
    /// progress list's item count.
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as FlightShootUI.UI_FlightShootEndMainNode;
        _mainNode.m_homeButton.onClick.Add(HomeButtonEvent);
        _mainNode.m_areaButton.onClick.Add(AreaButtonEvent);
        _mainNode.m_rankBtn.onClick.Add(RankButtonEvent);

        // All three buttons stay untouchable, and the progress list stays unscrollable, until
        // EndAnimationFinish re-enables them at the end of the animation chain.
        _mainNode.m_homeButton.touchable = false;
        _mainNode.m_areaButton.touchable = false;
        _mainNode.m_rankBtn.touchable = false;

        var areaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData();
        // The rank button is shown only from area id 2 upward.
        _mainNode.m_rankBtn.visible = areaData.AreaId >= 2;

        _listNode = _mainNode.m_progressListNode.m_progressList;
        // The item provider picks a different component per row type, and the renderer casts to
        // the matching type, so the two must agree on each key.
        _listNode.itemRenderer = RenderListItem;
        _listNode.itemProvider = ItemProvider;
        _listNode.scrollItemToViewOnClick = false;
        _listNode.scrollPane.touchEffect = false;

        _mainNode.m_rewardList.itemRenderer = RenderRewardListItem;
        // _rewardList was already filled in the constructor, so the count is known here; the list
        // stays hidden until the mask node's show animation reveals it.
        _mainNode.m_rewardList.numItems = _rewardList.Count;
        _mainNode.m_rewardList.visible = false;
        _dashRewardMaskNode = _mainNode.m_rewardMaskNode as Desc_CommonDashAndFriend.DashRewardMaskNode;
        _dashRewardMaskNode.RewardList = _mainNode.m_rewardList;
        _dashRewardMaskNode.SetRewardList(_rewardList);
        _dashRewardMaskNode.visible = false;

        _toothedSaNode = _mainNode.m_toothedSaNode as Desc_Common.ToothedSaNode;
        _toothedSaNode.visible = false;

        var battleTeam = DictionaryConvert.dictionaryValue<string, object>(_userData, "battleTeam");
        _heros = DictionaryConvert.listValue<EduHeroData>(battleTeam, "heros");
        _monsters = DictionaryConvert.listValue<MonsterInstanceData>(battleTeam, "monsters");

        _mainNode.m_growthListNode.itemRenderer = RenderGrowthListItem;
        // With no heroes in the battle team, the growth list is hidden and never gets items.
        if (_heros == null || _heros.Count == 0)
        {
            _mainNode.m_growthListNode.visible = false;
        }
        else
        {
            _mainNode.m_growthListNode.visible = true;
            _mainNode.m_growthListNode.numItems = _heros.Count;
        }

        //新纪录
        _newRecordParticleNode1 = ParticleSystem_Init.getParticleSystem("ParticleNewbest1", _mainNode.m_newRecordParticleNode1);
        _newRecordParticleNode1.Stop();
        _mainNode.m_newRecordParticleNode1.visible = false;
        _newRecordParticleNode2 = ParticleSystem_Init.getParticleSystem("ParticleNewbest2", _mainNode.m_newRecordParticleNode2);
        _newRecordParticleNode2.Stop();
        _mainNode.m_newRecordParticleNode2.visible = false;
        // The best score shown is the stored one; with a new record, the best-score group is
        // hidden and the "new record" node is shown instead.
        _historyScore = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FlightShootHighestScore;
        _mainNode.m_bestScoreLabel.text = ObjectConvert.toString(_historyScore);
        _hadNewRecord = DictionaryConvert.boolValue<string, object>(_userData, "updateHighestScore", false);
        _mainNode.m_newRecord.visible = _hadNewRecord;
        _mainNode.m_bestGrounp.visible = !_hadNewRecord;
        // The new-record badge starts ten times too large and invisible, so
        // PlayNewRecordShowAnimation can slam it down to size while fading it in.
        _mainNode.m_newRecord.scale = new Vector2(10, 10);
        _mainNode.m_newRecord.alpha = 0f;

        //分数
        var uploadData = DictionaryConvert.dictionaryValue<string, object>(_userData, "uploadData");
        _score = DictionaryConvert.intValue<string, object>(uploadData, "score");
        _mainNode.m_scoreLabel.text = ObjectConvert.toString(_score);
        // The score starts at zero scale, and ScoreLabelAnimation grows it in once the show delay
        // ends.
        _mainNode.m_scoreLabel.SetScale(0,0);

        // The buttons start at zero scale, and PlayShowInAndHomeButton pops them to full size at
        // the very end.
        _mainNode.m_areaButton.SetScale(0f, 0f);
        _mainNode.m_homeButton.SetScale(0f, 0f);
        _mainNode.m_rankBtn.SetScale(0f, 0f);

        UpdateSpaceShipDashRewardList();
        // Checked now with the ranks already cached, and again when
        // GameOverGetRankInfoNotification reports the reply to the request below.
        CheckRankNew();

        // Raised by the team exp animation chain; it triggers the final button entrance.
        QuavoLin.NotificationCenter.NotificationCenter.Default.Register("GameOverPlayExpAnimationNotification",
            this,
            m =>
            {
                EndAnimationHandler();
            });

        QuavoLin.NotificationCenter.NotificationCenter.Default.Register("GameOverGetRankInfoNotification",
            this,
            m =>
            {
                CheckRankNew();
            });
        DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.WebGameOverGetRankInfo();
    }//OnInit

    /// <summary>
    /// When the new rank number is higher than the old one, the rank button shows its message state
    /// and plays the new icon; RankButtonEvent syncs OldRank to NewRank, so this stops once the
    /// window has been opened.
    /// </summary>
    private void CheckRankNew()
    {
        var old = DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.OldRank;
        var rank = DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.NewRank;
        if(rank > old)
        {
            var rankInfoBtn = _mainNode.m_rankBtn as Desc_Common.UI_EduFunctionButton;
            rankInfoBtn.m_hasMessage.selectedPage = "YES";
            var rankNewIcon = rankInfoBtn.m_newIcon as Desc_Base.NewIconNode;
            rankNewIcon.PlayUI1();
        }
    }

    private void EndAnimationHandler()
    {
        // Repeated notifications must not replay the button pop-in.
        if (_playEnd)
        {
            return;
        }
        _playEnd = true;
        PlayShowInAndHomeButton();
    }

    /// <summary>
    /// Returns the first rendered reward item, or null when the reward list has no items.
    /// </summary>
    public Desc_Common.UI_DashAndFriendBossRewardItem GetRewardListFirst()
    {
        var count = _mainNode.m_rewardList.numItems;
        if (count <= 0)
        {
            return null;
        }

        var item = _mainNode.m_rewardList.GetChildAt(0) as Desc_Common.UI_DashAndFriendBossRewardItem;
        return item;
    }

    /// <summary>
    /// Builds the progress rows and precomputes the scroll stops. It relies on _score and
    /// _killCount being set, and on _listNode's size for the spacer widths.
    /// </summary>
    private void UpdateSpaceShipDashRewardList()
    {
        _spaceShipDashRewardList = new List<Dictionary<string,object>>();

        //左补正
        var headValue = new Dictionary<string, object>
        {
            { "key" , "null" }
        };
        _spaceShipDashRewardList.Add(headValue);

        //飞行射击
        _hadScore = _score > 0 || _killCount > 0;
        var spaceShipValue = new Dictionary<string, object>
        {
            { "key" , "flightShoot" },
            { "isGet" , _hadScore },
            { "isPlayed" ,false}
        };
        _spaceShipDashRewardList.Add(spaceShipValue);

        //翻开章节的奖励
        //更改isGet状态
        _dashRewardList = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.GetFlightShootRewardList();
        var rewardLength = _dashRewardList.Count;
        int rollIndex = -1;
        // For tier maxCounts 5, 10, 20 and a kill count of 12, isGet becomes true, true, false and
        // rollIndex ends at 1, the last tier reached.
        for (int i = 0; i < rewardLength; i++)
        {
            var reward = _dashRewardList[i];
            var maxCount = DictionaryConvert.intValue<string, object>(reward, "maxCount");
            if (_killCount >= maxCount)
            {
                reward["isGet"] = true;
                rollIndex = i;
            }
            else
            {
                reward["isGet"] = false;
            }
            // Only the final tier gets isEnd, which makes it fill its right bar and use the end
            // width in GetGotoNodeX.
            if (i == rewardLength - 1)
            {
                reward["isEnd"] = true;
            }
            reward["isPlayed"] = false;
            _spaceShipDashRewardList.Add(reward);
        }

        //右补正
        var nulls2Value = new Dictionary<string, object>
        {
            { "key" , "null2" }
        };
        _spaceShipDashRewardList.Add(nulls2Value);

        // Spacer widths must be known before numItems triggers rendering, since the spacer rows
        // read them.
        UpdateCellSize(rewardLength);
        _mainNode.m_progressListNode.m_progressList.numItems = _spaceShipDashRewardList.Count;

        _rollIndex = rollIndex;
        _cellXList.Clear();
        // Runs j from -1 to Count - 1, giving Count + 1 stops: the flight-shoot node first, then
        // each tier.
        for (int i = _dashRewardList.Count, j = -1; j < i; j++)
        {
            var x = GetGotoNodeX(_hadScore, j);
            _cellXList.Add(x);
        }
    }

    private void UpdateCellSize(int count)
    {
        // Example with a 1334-wide list: the leading spacer is 667 - 371 = 296 wide and the
        // trailing one 667 - 368 = 299, so the first and last cells can be scrolled to the middle
        // of the view.
        _nullSizeW = _listNode.size.x / 2 - _spaceShipRewardW / 2;
        _null2SizeW = _listNode.size.x / 2 - _spaceShipRewardEndW;
    }

    private void RenderListItem(int index, GObject obj)
    {
        // Bars and gray icons are rebuilt from the row's isPlayed and isHistory flags, so a
        // re-render keeps the fill state that PlayBarAnimation stored in the row.
        var row = ListConvert.dictionaryValue<Dictionary<string, object>>(_spaceShipDashRewardList, index);
        var key = DictionaryConvert.stringValue<string, object>(row, "key");

        if (key == "flightShoot")
        {
            var item = obj as FlightShootUI.UI_FlightShootEndProgressNode;
            var isPlayed = DictionaryConvert.boolValue<string, object>(row, "isPlayed", false);
            var isHistory = DictionaryConvert.boolValue<string, object>(row, "isHistory", false);
            item.m_leftBar.value = isPlayed ? 100 : 0;
            item.m_grayIcon.visible = isHistory;
        }
        else if (key == "null")
        {
            // Spacer rows only take their width from UpdateCellSize and keep their own height.
            var item = obj as Desc_CommonDashAndFriend.UI_DashEndNullNode;
            var size = item.m_node.size;
            item.size = new Vector2(_nullSizeW, size.y);
            return;
        }
        else if (key == "null2")
        {
            var item = obj as Desc_CommonDashAndFriend.UI_DashEndNullNode2;
            var size = item.m_node.size;
            item.size = new Vector2(_null2SizeW, size.y);
            return;
        }
        else if (key == null)
        {
            var item = obj as FlightShootUI.UI_FlightShootEndProgressItem;
            item.Config = row;

            item.IsEnd = DictionaryConvert.boolValue<string, object>(row, "isEnd", false);
            item.IsGet = DictionaryConvert.boolValue<string, object>(row, "isGet", false);
            var isPlayed = DictionaryConvert.boolValue<string, object>(row, "isPlayed", false);
            var isHistory = DictionaryConvert.boolValue<string, object>(row, "isHistory", false);
            item.m_rightBar.value = isPlayed ? 100 : 0;
            item.m_middleBar.value = isPlayed ? 100 : 0;
            item.m_grayIcon.visible = isHistory;
        }
    }

    /// <summary>
    /// Returns the component URL for each row type, matching the cast that RenderListItem uses for
    /// the same key; any other key, including null, gets the tier item.
    /// </summary>
    private string ItemProvider(int index)
    {
        var row = ListConvert.dictionaryValue<Dictionary<string, object>>(_spaceShipDashRewardList, index);
        var key = DictionaryConvert.stringValue<string, object>(row, "key");
        if (key == "flightShoot")
        {
            return "ui://1qgszcx7ovq5p";
        }
        else if (key == "null")
        {
            return "ui://iysasm1iovq5b";
        }
        else if (key == "null2")
        {
            return "ui://iysasm1iovq5c";
        }
        else
        {
            return "ui://1qgszcx7ovq5n";
        }
    }

    private void RenderRewardListItem(int index, GObject obj)
    {
        // The icon comes from the object UI config looked up by the reward key, and the count is
        // shown with a leading plus sign.
        var reward = ListConvert.dictionaryValue<object>(_rewardList, index);

        var item = obj as Desc_Common.UI_DashAndFriendBossRewardItem;

        var key = DictionaryConvert.stringValue<string, object>(reward, "key");
        var count = DictionaryConvert.intValue<string, object>(reward, "count");

        var config = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
        var url = DictionaryConvert.stringValue<string, object>(config, "url");
        item.m_icon.url = url;
        item.m_countLabel.text = "+" + count;
    }

    private void RenderGrowthListItem(int index, GObject obj)
    {
        // Hero i is paired with monster i when one exists; otherwise it is passed as null. Both
        // get the same run-wide exp totals.
        var hero = _heros[index];
        MonsterInstanceData monster = null;
        if(_monsters != null && index < _monsters.Count)
        {
            monster = _monsters[index];
        }

        var item = obj as FlightShootUI.UI_FlightShootStartTeamCellNode;

        var gameOverTeamNode = item.m_gameOverTeamNode as Desc_Common.GameOverTeamNode;
        gameOverTeamNode.ReloadData(hero,monster,_heroExp, _monsterExp);
    }

    //显示动画
    protected override void DoShowAnimation()
    {
        // Replaces the window's show animation: after a 1/3 s pause, the score pulse starts, and
        // that begins the rest of the chain.
        Sequence sequence = DOTween.Sequence();
        sequence.SetTarget(this);
        sequence.AppendInterval(5f / 15f);
        sequence.OnComplete(() =>
        {
            ScoreLabelAnimation();
        });
    } 

    protected override void OnShown()
    {
        // Besides base.OnShown, this queues the reward reveal at 1/3 s and again at a further
        // 19/30 s, and starts the new-record effects at once. ScoreLabelAnimation passes this
        // method as the scroll callback, so it runs after the progress scroll ends.
        base.OnShown();

        var sequence = DOTween.Sequence();
        sequence.SetTarget(this);
        sequence.AppendInterval(5f/15f);
        sequence.AppendCallback(() =>
        {
            PlayShowIn();
        });
        sequence.AppendInterval(19f/30f);
        sequence.AppendCallback(() =>
        {
            PlayShowRewardIn();
        });
        //新纪录
        PlayNewRecordShowAnimation();
    }

    private void PlayShowIn()
    {
        // With item rewards, the mask node plays its own entrance first and the reward reveal
        // waits 11/15 s; without rewards, the reveal is called at once.
        if (_rewardList.Count > 0)
        {
            _dashRewardMaskNode.visible = true;
            _dashRewardMaskNode.PlayShowIn();
            var sequence = DOTween.Sequence();
            sequence.SetTarget(this);
            sequence.AppendInterval(11f/15f);
            sequence.AppendCallback(() =>
            {
                PlayShowRewardIn();
            });
        }
        else
        {
            PlayShowRewardIn();
        }
    }

    private void PlayShowRewardIn()
    {
        // The mask node calls back when its reveal ends, which moves on to sliding the reward
        // list.
        _dashRewardMaskNode.PlayShowRewardIn(() =>
        {
            PlayRewardMoveX();
        });
    }

    private void PlayRewardMoveX()
    {
        // With no item rewards, there is nothing to slide, so the chain goes straight to the
        // growth section.
        if (_rewardList.Count == 0)
        {
            PlayGrowthShowIn();
        }
        else
        {
            var sequence = DOTween.Sequence();
            sequence.SetTarget(this);
            sequence.AppendInterval(7f / 15f);
            // After a 7/15 s wait, the reward list slides over 0.2 s to the x of its placeholder
            // node, then the growth section starts.
            sequence.Append(_mainNode.m_rewardList.TweenMoveX(_mainNode.m_rewardListTempNode.x,3f/15f).setCurveEase(0.23f,0,0.75f,1));
            sequence.OnComplete(() =>
            {
                PlayGrowthShowIn();
            });
        }
    }

    private void PlayGrowthShowIn()
    {
        // Pulses the upgrade label 1 to 1.1 to 1 over 0.2 s while the growth list slides to its
        // placeholder x; only the slide's completion posts the exp notification.
        var sequence = DOTween.Sequence();
        sequence.SetTarget(this);
        sequence.Append(
            _mainNode.m_upgradeLabel.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).
            SetEase(Ease.InOutSine))
            .Append(
            _mainNode.m_upgradeLabel.TweenScale(new Vector2(1f, 1f), 0.1f).
            SetEase(Ease.InOutSine)
            );

        var sequence2 = DOTween.Sequence();
        sequence2.SetTarget(this);
        sequence2.Append(_mainNode.m_growthListNode.TweenMoveX(_mainNode.m_growthListTempNode.x, 3f / 15f).setCurveEase(0.23f, 0, 0.75f, 1));
        sequence2.OnComplete(() =>
        {
            PlayTeamShowExpAnimation();
        });
    }

    private void PlayTeamShowExpAnimation()
    {
        // Team nodes listen for this name and play their exp bars; the window waits for
        // GameOverPlayExpAnimationNotification before showing the buttons.
        var center = QuavoLin.NotificationCenter.NotificationCenter.Default;
        center.Post(GameOverTeamNodeUINotificationName.PlayGameOverTeamNodeUIShowExp);
    }

    private void EndAnimationFinish()
    {
        // Final step of the show chain: it unlocks input and tells the guide that the game-over
        // animation is done.
        _mainNode.m_homeButton.touchable = true;
        _mainNode.m_areaButton.touchable = true;
        _mainNode.m_rankBtn.touchable = true;
        _listNode.scrollPane.touchEffect = true;
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("GuideStepInWaitGameOverAnimationNotification");
    }

    private void PlayShowInAndHomeButton()
    {
        // All three buttons pop from their initial zero scale to 1.1 and back to 1 in parallel
        // over 0.2 s; only the rank button's sequence carries the completion that unlocks input.
        var sequence1 = DOTween.Sequence();
        sequence1.SetTarget(this);
        sequence1.Append(_mainNode.m_areaButton.TweenScale(new Vector2(1.1f, 1.1f), 0.1f));
        sequence1.Append(_mainNode.m_areaButton.TweenScale(new Vector2(1f, 1f), 0.1f));

        var sequence2 = DOTween.Sequence();
        sequence2.SetTarget(this);
        sequence2.Append(_mainNode.m_homeButton.TweenScale(new Vector2(1.1f, 1.1f), 0.1f));
        sequence2.Append(_mainNode.m_homeButton.TweenScale(new Vector2(1f, 1f), 0.1f));

        var sequence3 = DOTween.Sequence();
        sequence3.SetTarget(this);
        sequence3.Append(_mainNode.m_rankBtn.TweenScale(new Vector2(1.1f, 1.1f), 0.1f));
        sequence3.Append(_mainNode.m_rankBtn.TweenScale(new Vector2(1f, 1f), 0.1f));
        sequence3.OnComplete(() =>
        {
            EndAnimationFinish();
        });
    }

    private void PlayNewRecordShowAnimation()
    {
        // Particles, the toothed node and the badge play only for a new record. The badge shrinks
        // from 10 to 0.9, bounces to 1.1 and holds there, while a parallel sequence fades it in
        // over 1/6 s after the same 1/3 s delay.
        if (_hadNewRecord)
        {
            _mainNode.m_newRecordParticleNode1.visible = true;
            _newRecordParticleNode1.Play();
            _mainNode.m_newRecordParticleNode2.visible = true;
            _newRecordParticleNode2.Play();
            _toothedSaNode.visible = true;
            _toothedSaNode.PlayAnimation();
            var sequence1 = DOTween.Sequence();
            sequence1.SetTarget(this);
            sequence1.AppendInterval(5f/15f);
            Tween tween0 = _mainNode.m_newRecord.TweenScale(new Vector2(0.9f, 0.9f), 5f/ 30f).SetEase(Ease.InOutSine);
            sequence1.Append(tween0);
            Tween tween1 = _mainNode.m_newRecord.TweenScale(new Vector2(1.1f, 1.1f), 2f/ 30f).SetEase(Ease.InOutSine);
            sequence1.Append(tween1);
            Tween tween2 = _mainNode.m_newRecord.TweenScale(new Vector2(1.1f, 1.1f), 2f/30f).SetEase(Ease.InOutSine);
            sequence1.Append(tween2);

            var sequence2 = DOTween.Sequence();
            sequence2.SetTarget(this);
            sequence2.AppendInterval(5f / 15f);
            Tween tween3 = _mainNode.m_newRecord.TweenFade(1f, 5f / 30f).SetEase(Ease.InOutSine);
            sequence2.Append(tween3);
        }
    }

    private void HomeButtonEvent()
    {
        // Hides the guide gestures and every window, then reloads the main scene.
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("GuideInHideGesturesNotification");
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.HideAllWindow();
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadTransitionScene(
            SceneManagerName.EduMain);
    }

    private void AreaButtonEvent()
    {
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("GuideInHideGesturesNotification");
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.HideAllWindow();
        // Unlike the home button, this adds the world-map popup option before the main scene
        // reloads.
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.AddPopupOption(PopupNodeOption.PopupNodeOptionWorldMap);
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadTransitionScene(SceneManagerName.EduMain);
    }

    private void RankButtonEvent()
    {
        var rankInfoBtn = _mainNode.m_rankBtn as Desc_Common.UI_EduFunctionButton;
        // Clearing the badge and setting OldRank to NewRank keeps CheckRankNew from showing it
        // again until the rank rises further.
        rankInfoBtn.m_hasMessage.selectedPage = "NO";
        DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.OldRank = DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.NewRank;
        var window = new RankWindow();
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
    }

    private GObject GetCellNode(int index)
    {
        // Negative indexes give null instead of asking the list for a child.
        if (index >= 0)
        {
            return _listNode.GetChildAt(index);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns, as x, the scroll position that puts the right edge of the given cell at the middle
    /// of the list view, clamped at 0, and, as y, that cell's list child index. Index -1 means the
    /// flight-shoot node (child 1), or the leading spacer (child 0) without a score. Tier i is
    /// child i + 2, and its width includes every earlier tier plus its own cell.
    /// </summary>
    public Vector2 GetGotoNodeX(bool hadScore, int index)
    {
        float width = 0;
        float headW = 0;
        int cellIndex = 0;
        if(index == -1 && !hadScore)
        {
            width = _nullSizeW;
        }
        else if(index == -1 && hadScore)
        {
            cellIndex = 1;
            width = _nullSizeW + _spaceShipInfoW;
        }
        else
        {
            cellIndex = cellIndex + index + 2;
            width = _nullSizeW + _spaceShipInfoW + index * _spaceShipRewardW;
            if (index == _dashRewardList.Count - 1)
            {
                headW = _spaceShipRewardEndW;
            }
            else if (index == _dashRewardList.Count - 2)
            {
                headW = _spaceShipRewardW;
            }
            else
            {
                headW = _spaceShipRewardW;
            }
        }

        // Example with a 1334-wide list and tier 0 not last: width = 296 + 723 + 0 = 1019 and
        // headW = 742, so x = 1019 - 667 + 742 = 1094. Without a score at index -1, x = 296 - 667
        // = -371, which is clamped to 0.
        var x = width - _listNode.size.x / 2 + headW;
        x = Mathf.Max(0, x);
        return new Vector2(x, cellIndex);
    }

    /// <summary>
    /// Scrolls cell by cell up to the tier at _rollIndex, filling each cell's bar on the way; the
    /// callback is handed only to the last stop, so it runs when that cell's scroll finishes.
    /// </summary>
    private void PlayScrollAnimation(TweenCallback callback)
    {
        var xv = GetGotoNodeX(_hadScore, _rollIndex);
        Common.Log("xv xv " + xv);
        var time = _frameTime * xv.y;
        // A child index of 0 happens only for index -1 without a score; nothing is reached then,
        // so the chain continues at once.
        if (time == 0)
        {
            callback();
            return;
        }
        float delayTime = 0;
        var length = _cellXList.Count;
        int index = 0;
        // Finds the last stop whose x does not pass the target. Several stops can share x 0 after
        // clamping, so the final qualifying entry is the one that gets the callback.
        for (int i = 0; i < length; i++)
        {
            var x = ListConvert.objectValue<Vector2>(_cellXList, i).x;
            if (x <= xv.x)
            {
                index = i;
            }
        }

        // Each qualifying stop starts _frameTime after the previous one; for example, three stops
        // start at 0, 0.4 and 0.8 s.
        for (int i = 0; i < length; i++)
        {
            var v = ListConvert.objectValue<Vector2>(_cellXList, i);
            if (v.x <= xv.x)
            {
                if (index == i)
                {
                    PlayCellAnimation(delayTime, v, callback);
                    delayTime += _frameTime;
                }
                else
                {
                    PlayCellAnimation(delayTime, v);
                    delayTime += _frameTime;
                }
            }
        }
    }

    private void PlayCellAnimation(float delayTime, Vector2 xv, TweenCallback callback = null)
    {
        // Child 1 is the flight-shoot node, whose left bar fills with no get animation; any other
        // child is a tier item.
        var index = ObjectConvert.toInt(xv.y);
        if(index == 1)
        {
            var node = GetCellNode(index) as FlightShootUI.UI_FlightShootEndProgressNode;
            PlayScollCellAnimation(delayTime, xv.x, callback);
            PlayBarAnimation(delayTime, node.m_leftBar, index, null, false, false, node.m_grayIcon);
        }
        else
        {
            var cellItem = GetCellNode(index) as FlightShootUI.UI_FlightShootEndProgressItem;
            PlayScollCellAnimation(delayTime, xv.x, callback);
            // The last tier fills its right bar, plays its get animation at 100 and uses the eased
            // curve. Other tiers fill the middle bar, react at 50 and ease only when they are the
            // final stop.
            if (cellItem.IsEnd)
            {
                PlayBarAnimation(delayTime, cellItem.m_rightBar, index, () =>
                {
                    cellItem.PlayGetAnimation();
                }, true, true, cellItem.m_grayIcon);
            }
            else
            {
                PlayBarAnimation(delayTime, cellItem.m_middleBar, index, () =>
                {
                    cellItem.PlayGetAnimation();
                }, false, callback != null, cellItem.m_grayIcon);
            }
        }
    }

    private void PlayScollCellAnimation(float delayTime, float xp, TweenCallback callback)
    {
        // Tweens the list's scroll position to xp over _frameTime without the pane's own
        // animation. The final stop eases out, and earlier stops move linearly so the steps join
        // into one steady pan.
        var tween = DOTween.To(() => _listNode.scrollPane.posX, x => _listNode.scrollPane.SetPosX(x, false,false), xp, _frameTime);
        if(callback != null)
        {
            tween.setCurveEase(0.75f, 1, 0.78f, 1);
        }
        else
        {
            tween.SetEase(Ease.Linear);
        }
        var sequence = DOTween.Sequence();
        sequence.SetTarget(this);
        sequence.AppendInterval(delayTime).Append(tween);
        if(callback != null)
        {
            sequence.OnComplete(callback);
        }
    }

    private void PlayBarAnimation(float delayTime, GProgressBar bar, int index, TweenCallback callback, bool isEnd, bool playEnd, GImage garyIcon)
    {
        // Drives the bar from 0 to 100 over _frameTime. The callback fires from the point the
        // value reaches 50, or 100 for the end bar, so a tier's get animation starts halfway
        // through its fill.
        var tween = DOTween.To(() => 0, x =>
        {
            bar.value = x;
            if (x >= 50 && !isEnd)
            {
                if (callback != null)
                {
                    callback();
                }
            } else if (x >= 100 && isEnd)
            {
                if(callback != null)
                {
                    callback();
                }
            }
        }, 100, _frameTime);
        if (playEnd)
        {
            tween.setCurveEase(0.75f, 1, 0.78f, 1);
        }
        else
        {
            tween.SetEase(Ease.Linear);
        }

        // On completion, the row is marked played and no longer history, so a later RenderListItem
        // shows the bar full with no gray icon.
        var sequence = DOTween.Sequence();
        sequence.SetTarget(this).AppendInterval(delayTime)
            .Append(tween)
            .OnComplete(() =>
            {
                garyIcon.visible = false;
                var row = ListConvert.dictionaryValue<Dictionary<string, object>>(_spaceShipDashRewardList, index);
                if (row != null)
                {
                    row["isPlayed"] = true;
                    row["isHistory"] = false;
                }
            });
    }

    private void ScoreLabelAnimation()
    {
        // Pulses the score twice, 1 to 1.1 to 1, with steps of 1/15 s and a closing 1/15 s pause,
        // 1/3 s in all, then starts the progress scroll with OnShown as its end callback.
        var sequence = DOTween.Sequence();
        sequence.SetTarget(this);
        sequence.Append(
            _mainNode.m_scoreLabel.TweenScale(new Vector2(1.1f, 1.1f), 6f/90f).
            SetEase(Ease.InOutSine))
            .Append(
            _mainNode.m_scoreLabel.TweenScale(new Vector2(1f, 1f), 6f/90f).
            SetEase(Ease.InOutSine))
            .Append(
            _mainNode.m_scoreLabel.TweenScale(new Vector2(1.1f, 1.1f), 6f/90f).
            SetEase(Ease.InOutSine))
            .Append(
            _mainNode.m_scoreLabel.TweenScale(new Vector2(1f, 1f), 6f/90f).
            SetEase(Ease.InOutSine))
            .AppendInterval(6f/90f)
            .OnComplete(() =>
            {
                PlayScrollAnimation(OnShown);
            });
    }
}
