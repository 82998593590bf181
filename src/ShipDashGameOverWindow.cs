/*
 * Shows the ship dash result screen: the run's score against the stored best, a horizontal strip
 * of reward milestones, the rewards won, and two buttons that leave for the main scene or the
 * world map. OnInit builds the strip as a list of config dictionaries: a leading spacer, the ship
 * cell, one entry per dash reward config, and a trailing spacer. Their indices match the list item
 * indices, and a scroll target is precomputed for each cell. The reveal runs as a chain:
 * DoShowAnimation waits and pulses the score, the strip then scrolls cell by cell filling bars,
 * and the end of that scroll invokes OnShown, which brings in the reward mask, the rewards and
 * finally the buttons. The buttons and list dragging stay disabled until the last button tween
 * completes.
 */
using DG.Tweening;
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;

/// <summary>
/// Dash Game Over
/// </summary>
public class ShipDashGameOverWindow : PopupWindow
{
	/// <summary>
	/// Registered in the constructor so the window's packages get loaded; Dispose releases them
	/// through RemovePackage.
	/// </summary>
	private ShipDashUISource _uiSource = null;
		
	private Desc_ShipDash.UI_ShipDashEndMainNode _mainNode = null;
    /// <summary>
    /// Data handed in when the window opens; the keys read are "rewards", "updateHighestScore" and
    /// "uploadData", which carries "score".
    /// </summary>
    private Dictionary<string, object> _userData = null;
    private Desc_Common.ToothedSaNode _toothedSaNode = null;
    private Desc_CommonDashAndFriend.DashRewardMaskNode _dashRewardMaskNode = null;


    private ParticleSystem _newRecordParticleNode1 = null;
    private ParticleSystem _newRecordParticleNode2 = null;

    private bool _hadNewRecord = false;
    private int _score = 0;
    private int _historyScore = 0;
    /// <summary>
    /// Strip model with one dictionary per list item: 0 is the "null" spacer, 1 the ship cell, 2 to
    /// count+1 the reward configs from _dashRewardList (flagged in place, not copied), and the last
    /// is the "null2" spacer.
    /// </summary>
    private List<Dictionary<string, object>> _spaceShipDashRewardList = null;
    private List<Dictionary<string, object>> _dashRewardList = null;
    private List<object> _rewardList = null;

    private GList _listNode = null;

    /// <summary>
    /// Fixed cell widths in list units: ship cell 723, ordinary reward cell 742, last reward cell
    /// 368. GetGotoNodeX sums them to find scroll targets, so they have to agree with the item
    /// resources for the targets to land right.
    /// </summary>
    private float _spaceShipInfoW = 723;
    private float _spaceShipRewardW = 742;
    private float _spaceShipRewardEndW = 368;
    /// <summary>
    /// Widths of the leading and trailing spacers, derived from the list width in UpdateCellSize
    /// before the list renders.
    /// </summary>
    private float _nullSizeW = 0;
    private float _null2SizeW = 0;

    /// <summary>
    /// Index in _dashRewardList of the last reward whose param the score reaches, or -1 when none
    /// is reached; the scroll animation stops at this cell.
    /// </summary>
    private int _rollIndex = 0;
    private bool _hadScore = false;

    /// <summary>
    /// Seconds per cell, used both as each scroll or bar tween's length and as the stagger between
    /// successive cells.
    /// </summary>
    private float _frameTime = 0.4f;
    /// <summary>
    /// One entry per strip cell, from index -1 (the ship) to count-1: x is the scroll position and
    /// y is the list item index, as returned by GetGotoNodeX.
    /// </summary>
    private List<Vector2> _cellXList = null;

    public ShipDashGameOverWindow(Dictionary<string, object> userData)
    {
        this._uiSource = new ShipDashUISource();
        this.AddUISource(_uiSource);
        PackageName = "Desc_ShipDash";
        ResourceName = "ShipDashEndMainNode";
        _userData = userData;
        _rewardList = DictionaryConvert.listValue<string, object>(_userData, "rewards", null);

        _cellXList = new List<Vector2>();
    }

    public Desc_ShipDash.UI_ShipDashEndMainNode MainNode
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

    public override void Dispose()
    {
        base.Dispose();
        _uiSource.RemovePackage();
    }

    protected override void OnInit()
    {
        base.OnInit();

        _mainNode = this.contentPane as Desc_ShipDash.UI_ShipDashEndMainNode;
        // Handlers are attached now, but the buttons stay untouchable until EndAnimationFinish.
        _mainNode.m_homeButton.onClick.Add(HomeButtonEvent);
        _mainNode.m_areaButton.onClick.Add(AreaButtonEvent);

        _mainNode.m_homeButton.touchable = false;
        _mainNode.m_areaButton.touchable = false;


        _listNode = _mainNode.m_progressListNode.m_progressList;
        _listNode.itemRenderer = RenderListItem;
        _listNode.itemProvider = ItemProvider;
        _listNode.scrollItemToViewOnClick = false;

        // Dragging is off during the scripted scroll; EndAnimationFinish turns it back on.
        _mainNode.m_progressListNode.m_progressList.scrollPane.touchEffect = false;

        _mainNode.m_rewardList.itemRenderer = RenderRewardListItem;
        _mainNode.m_rewardList.numItems = this._rewardList.Count;
        _mainNode.m_rewardList.visible = false;

        _dashRewardMaskNode = _mainNode.m_rewardMaskNode as Desc_CommonDashAndFriend.DashRewardMaskNode;
        _dashRewardMaskNode.RewardList = _mainNode.m_rewardList;
        // The mask node gets both the list object and the reward data, and stays hidden until
        // PlayShowIn.
        _dashRewardMaskNode.SetRewardList(_rewardList);
        _dashRewardMaskNode.visible = false;

        _toothedSaNode = _mainNode.m_toothedSaNode as Desc_Common.ToothedSaNode;
        _toothedSaNode.visible = false;

        // Both particle effects are stopped and hidden here and only started by
        // PlayNewRecordShowAnimation.
        _newRecordParticleNode1 = ParticleSystem_Init.getParticleSystem("ParticleNewbest1", this._mainNode.m_newRecordParticleNode1);
        _newRecordParticleNode1.Stop();
        _mainNode.m_newRecordParticleNode1.visible = false;

        _newRecordParticleNode2 = ParticleSystem_Init.getParticleSystem("ParticleNewbest2", this._mainNode.m_newRecordParticleNode2);
        _newRecordParticleNode2.Stop();
        _mainNode.m_newRecordParticleNode2.visible = false;

        _historyScore = BattleDataHandler.Instance.SpaceShipHighestScore;
        _mainNode.m_bestScoreLabel.text = ObjectConvert.toString(_historyScore);

        // This flag picks either the new-record badge or the best-score group for display.
        _hadNewRecord = DictionaryConvert.boolValue<string, object>(_userData, "updateHighestScore", false);
        _mainNode.m_newRecord.visible = _hadNewRecord;
        _mainNode.m_bestGrounp.visible = !_hadNewRecord;

        // Starting state for the shrink-and-fade in PlayNewRecordShowAnimation: ten times too
        // large and fully transparent.
        _mainNode.m_newRecord.scale = new Vector2(10, 10);
        _mainNode.m_newRecord.alpha = 0;

        Dictionary<string, object> uploadData = DictionaryConvert.dictionaryValue<string, object>(_userData, "uploadData", null);

        // The score defaults to 0 when missing, which leaves the ship cell unreached and may leave
        // no scroll at all.
        _score = DictionaryConvert.intValue<string, object>(uploadData, "score", 0);
        _mainNode.m_scoreLabel.text = ObjectConvert.toString(_score);
        // The score label and both buttons start at scale 0; ScoreLabelAnimation and
        // PlayShowInAndHomeButton grow them to full size.
        _mainNode.m_scoreLabel.SetScale(0, 0);

        _mainNode.m_areaButton.SetScale(0, 0);
        _mainNode.m_homeButton.SetScale(0, 0);

        // Has to run after _score and _historyScore are set, since both are compared with the
        // reward thresholds.
        UpdateSpaceShipDashRewardList();
    }

    public Desc_Common.UI_DashAndFriendBossRewardItem GetRewardListFirst()
    {
        if (_mainNode.m_rewardList.numItems > 0)
        {
            return _mainNode.m_rewardList.GetChildAt(0) as Desc_Common.UI_DashAndFriendBossRewardItem;
        }
        else
        {
            return null;
        }
    }

    private void UpdateSpaceShipDashRewardList()
    {
        _spaceShipDashRewardList = new List<Dictionary<string, object>>();
        Dictionary<string, object> aNullConfig = new Dictionary<string, object>
        {
            {"key","null"}
        };
        _spaceShipDashRewardList.Add(aNullConfig);

        // The ship cell counts as reached for any positive score.
        _hadScore = _score > 0;
        Dictionary<string, object> spaceShipConfig = new Dictionary<string, object>
        {
            {"key","spaceShip"},
            {"isGet", _hadScore },
            {"isPlayed", false },
        };
        _spaceShipDashRewardList.Add(spaceShipConfig);

        _dashRewardList = BattleDataHandler.Instance.GetDashRewardList();
        int count = this._dashRewardList.Count;
        int rollIndex = -1;
        for (int index = 0; index < count; index++)
        {
            Dictionary<string, object> configItem = this._dashRewardList[index];
            int score = DictionaryConvert.intValue<string, object>(configItem, "param", 0);
            // Reached when the score meets the config's "param". Example: params 100, 300 and 600
            // with a score of 350 mark the first two as got and leave rollIndex at 1.
            if (this._score >= score)
            {
                configItem["isGet"] = true;
                rollIndex = index;
            }
            else
            {
                configItem["isGet"] = false;
            }

            // Only the final reward gets "isEnd", which selects the narrow end cell width and the
            // right-bar animation.
            if (index == count - 1)
            {
                configItem["isEnd"] = true;
            }

            // Reset so that fresh renders show empty bars until the scroll animation fills them.
            configItem["isPlayed"] = false;
            this._spaceShipDashRewardList.Add(configItem);
        }

        //join history
        bool hadHistory = false;
        // Scans from the end and flags only the first config the best score reaches. Example:
        // params 100, 300 and 600 with a best of 320 flag just the 300 entry, which shows its gray
        // icon.
        for (int index = count - 1; index >= 0; index--)
        {
            Dictionary<string, object> configItem = this._dashRewardList[index];
            int score = DictionaryConvert.intValue<string, object>(configItem, "param", 0);
            if (_historyScore >= score)
            {
                configItem["isHistory"] = true;
                hadHistory = true;
                break;
            }
        }

        // A positive best below every threshold puts the marker on the ship cell instead.
        if (_historyScore > 0 && !hadHistory)
        {
            spaceShipConfig.Add("isHistory", true);
        }

        Dictionary<string, object> null2Config = new Dictionary<string, object>
        {
            {"key","null2"}
        };
        _spaceShipDashRewardList.Add(null2Config);

        // Spacer widths must exist before setting numItems, because that renders the spacer items,
        // which read them.
        UpdateCellSize(count);

        _mainNode.m_progressListNode.m_progressList.numItems = _spaceShipDashRewardList.Count;
        this._rollIndex = rollIndex;

        _cellXList.Clear();

        // Starts at -1 so the ship cell gets the first entry.
        for (int index = -1, len = _dashRewardList.Count; index < len; index++)
        {
            Vector2 xv = GetGotoNodeX(_hadScore, index);
            _cellXList.Add(xv);
        }
    }

    private void UpdateCellSize(int count)
    {
        // Half the list width minus half a reward cell; for a list 1334 wide this gives 667 − 371
        // = 296. The trailing spacer gets 667 − 368 = 299.
        _nullSizeW = _listNode.size.x / 2 - _spaceShipRewardW / 2;
        _null2SizeW = this._listNode.size.x / 2 - _spaceShipRewardEndW;
    }

    /// <summary>
    /// A bar is drawn either full or empty depending on "isPlayed", so a redraw after the animation
    /// keeps cells that were already filled. The gray icon follows "isHistory".
    /// </summary>
    private void RenderListItem(int index, GObject listItem)
    {
        Dictionary<string, object> config = ListConvert.dictionaryValue<Dictionary<string, object>>(this._spaceShipDashRewardList, index);
        string key = DictionaryConvert.stringValue<string, object>(config, "key");
        if (key == "spaceShip")
        {
            Desc_ShipDash.UI_DashEndProgessShipNode spaceShipNode = listItem as Desc_ShipDash.UI_DashEndProgessShipNode;

            bool isPlayed = DictionaryConvert.boolValue<string, object>(config, "isPlayed", false);
            bool isHistory = DictionaryConvert.boolValue<string, object>(config, "isHistory", false);

            spaceShipNode.m_leftBar.value = isPlayed ? 100 : 0;
            spaceShipNode.m_grayIcon.visible = isHistory;
        }
        else if (key == null)
        {
            Desc_ShipDash.DashEndProgessItem item = listItem as Desc_ShipDash.DashEndProgessItem;
            item.Config = config;
            item.IsEnd = DictionaryConvert.boolValue<string, object>(config, "isEnd", false);
            item.IsGet = DictionaryConvert.boolValue<string, object>(config, "isGet", false);

            bool isPlayed = DictionaryConvert.boolValue<string, object>(config, "isPlayed", false);
            bool isHistory = DictionaryConvert.boolValue<string, object>(config, "isHistory", false);

            item.m_rightBar.value = isPlayed ? 100 : 0;
            item.m_middleBar.value = isPlayed ? 100 : 0;
            item.m_grayIcon.visible = isHistory;
        }
        else if (key == "null")
        {
            Desc_CommonDashAndFriend.UI_DashEndNullNode node = listItem as Desc_CommonDashAndFriend.UI_DashEndNullNode;
            Vector2 size = node.m_node.size;
            // Only the width changes; the height is taken from the inner node.
            node.size = new Vector2(this._nullSizeW, size.y);
        }
        else if (key == "null2")
        {
            Desc_CommonDashAndFriend.UI_DashEndNullNode2 node = listItem as Desc_CommonDashAndFriend.UI_DashEndNullNode2;
            Vector2 size = node.m_node.size;
            node.size = new Vector2(this._null2SizeW, size.y);
        }
    }

    /// <summary>
    /// Picks the item resource from the entry's key. The three named keys get their own resource,
    /// and every other entry, including reward configs, gets the last one.
    /// </summary>
    private string ItemProvider(int index)
    {
        Dictionary<string, object> config = ListConvert.dictionaryValue<Dictionary<string, object>>(this._spaceShipDashRewardList, index);
        string key = DictionaryConvert.stringValue<string, object>(config, "key");
        if (key == "spaceShip")
        {
            return "ui://k59k2n8mq58nn";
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
            return "ui://k59k2n8mq58nm";
        }
    }

    private void RenderRewardListItem(int index, GObject listItem)
    {
        Dictionary<string, object> reward = ListConvert.dictionaryValue<object>(this._rewardList, index) as Dictionary<string, object>;
        Desc_Common.UI_DashAndFriendBossRewardItem item = listItem as Desc_Common.UI_DashAndFriendBossRewardItem;
        string key = DictionaryConvert.stringValue<string, object>(reward, "key");
        // The icon URL comes from the object UI config for the reward key, and the label shows the
        // count with a plus, so a count of 5 reads "+5".
        int count = DictionaryConvert.intValue<string, object>(reward, "count", 0);
        Dictionary<string, object> uiConfig = ObjectDataHandler.Instance.GetObjectUIConfig(key);
        string icon = DictionaryConvert.stringValue<string, object>(uiConfig, "url");

        item.m_icon.url = icon;
        item.m_countLabel.text = "+" + count;
    }

    /// <summary>
    /// Do the show animation.
    /// </summary>
    protected override void DoShowAnimation()
    {
        // Waits 1/3 s and then starts the score pulse; everything else in the reveal is chained
        // from there.
        Sequence animation = DOTween.Sequence();
        animation.SetTarget(this);
        animation.AppendInterval(1 / 3f);
        animation.OnComplete(delegate ()
        {
            ScoreLabelAnimation();
        });
    }

    protected override void OnShown()
    {
        // Invoked as the completion callback of the strip scroll. The mask shows in after 1/3 s
        // and the rewards after another 0.3 + 1/3 s, while the new-record effect starts at once.
        base.OnShown();

        Sequence animation = DOTween.Sequence();
        animation.SetTarget(this);
        animation.AppendInterval(1 / 3.0f);//得分动画
        animation.AppendCallback(delegate ()
        {
            PlayShowIn();
        });

        animation.AppendInterval(0.3f + 1 / 3.0f); //间隔与星星回屏动画
        animation.AppendCallback(delegate ()
        {
            PlayShowRewardIn();
        });

        PlayNewRecordShowAnimation();
    }

    private void PlayShowIn()
    {
        _dashRewardMaskNode.visible = true;
        _dashRewardMaskNode.PlayShowIn();
    }

    private void PlayShowRewardIn()
    {
        // The buttons appear only after the mask node reports that its reward show-in has
        // finished.
        _dashRewardMaskNode.PlayShowRewardIn(delegate ()
        {
            PlayShowInAndHomeButton();
        });
    }

    private void EndAnimationFinish()
    {
        // Last step of the reveal: it re-enables input, then posts a notification that a waiting
        // guide step can react to.
        _mainNode.m_homeButton.touchable = true;
        _mainNode.m_areaButton.touchable = true;

        _mainNode.m_progressListNode.m_progressList.scrollPane.touchEffect = true;

        //通知引导检查是否有引导走
        NotificationCenter.Default.Post("GuideStepInWaitGameOverAnimationNotification");
    }

    /// <summary>
    /// Both buttons pop to 1.1 and back in 0.2 s, in parallel. Only the home sequence ends the
    /// reveal, and this works because both sequences last equally long.
    /// </summary>
    private void PlayShowInAndHomeButton()
    {
        Sequence animationSequence1 = DOTween.Sequence();
        animationSequence1.SetTarget(this);
        animationSequence1.Append(_mainNode.m_areaButton.TweenScale(new Vector2(1.1f, 1.1f), 0.1f));
        animationSequence1.Append(_mainNode.m_areaButton.TweenScale(new Vector2(1f, 1f), 0.1f));

        Sequence animationSequence2 = DOTween.Sequence();
        animationSequence2.SetTarget(this);
        animationSequence2.Append(_mainNode.m_homeButton.TweenScale(new Vector2(1.1f, 1.1f), 0.1f));
        animationSequence2.Append(_mainNode.m_homeButton.TweenScale(new Vector2(1f, 1f), 0.1f));
        animationSequence2.OnComplete(delegate () {
            EndAnimationFinish();
        });
    }

    //新纪录动画
    private void PlayNewRecordShowAnimation()
    {
        // Does nothing unless the run set a new high score.
        if (_hadNewRecord)
        {
            _mainNode.m_newRecordParticleNode1.visible = true;
            _newRecordParticleNode1.Play();

            _mainNode.m_newRecordParticleNode2.visible = true;
            _newRecordParticleNode2.Play();

            _toothedSaNode.visible = true;
            _toothedSaNode.PlayAnimation();

            Sequence scaleSeq = DOTween.Sequence();
            scaleSeq.SetTarget(this);
            scaleSeq.AppendInterval(1 / 3f);
            // After 1/3 s the badge shrinks from 10 to 0.9 over 1/6 s, then goes to 1.1. The next
            // tween targets 1.1 again, so it only holds that scale for a further 1/15 s.
            Tween anim = _mainNode.m_newRecord.TweenScale(new Vector2(0.9f, 0.9f), 1 / 6f).SetEase(Ease.InOutSine);
            scaleSeq.Append(anim);
            anim = _mainNode.m_newRecord.TweenScale(new Vector2(1.1f, 1.1f), 1 / 15f).SetEase(Ease.InOutSine);
            scaleSeq.Append(anim);
            anim = _mainNode.m_newRecord.TweenScale(new Vector2(1.1f, 1.1f), 1 / 15f).SetEase(Ease.InOutSine);
            scaleSeq.Append(anim);

            Sequence fadeSeq = DOTween.Sequence();
            fadeSeq.SetTarget(this);
            fadeSeq.AppendInterval(1 / 3f);
            // Fades in alongside the shrink, with the same 1/3 s delay and 1/6 s length.
            Tween fade = _mainNode.m_newRecord.TweenFade(1, 1 / 6f).SetEase(Ease.InOutSine);
            fadeSeq.Append(fade);
        }
    }

    private void HomeButtonEvent()
    {
        NotificationCenter.Default.Post("GuideInHideGesturesNotification");
        // Closes every popup and reloads the EduMain scene.
        PopupDataHandler.Instance.HideAllWindow();
        PopupDataHandler.Instance.ReloadTransitionScene(SceneManagerName.EduMain);
    }

    private void AreaButtonEvent()
    {
        NotificationCenter.Default.Post("GuideInHideGesturesNotification");
        PopupDataHandler.Instance.HideAllWindow();
        // Same exit as the home button, except that the world-map popup option is queued before
        // the reload.
        PopupDataHandler.Instance.AddPopupOption(PopupNodeOption.PopupNodeOptionWorldMap);
        PopupDataHandler.Instance.ReloadTransitionScene(SceneManagerName.EduMain);
    }

    private GObject GetCellNode(int index)
    {
        // The index is a list item index, such as the y value from GetGotoNodeX; a negative index
        // returns null.
        if (index >= 0)
        {
            GObject node = _listNode.GetChildAt(index);
            return node;
        }
        return null;
    }

    /// <summary>
    /// Returns the scroll x that brings the cell's right edge to the list centre, clamped at 0,
    /// with the cell's list item index as y. Index -1 is the ship cell, or the leading spacer (item
    /// 0) when there is no score. Example with a 1334-wide list (nullSizeW 296): the ship gives 296
    /// + 723 − 667 = 352, reward 0 gives 352 + 742 = 1094 and reward 1 gives 1836.
    /// </summary>
    public Vector2 GetGotoNodeX(bool hadScore, int index)
    {
        float x = 0;
        float cellWidth = 0;
        int realIndex = 0;
        if (index == -1 && !hadScore)
        {
            x = _nullSizeW;
        }
        else if (index == -1 && hadScore)
        {
            realIndex = 1;
            x = _nullSizeW + _spaceShipInfoW;
        }
        else
        {
            realIndex += index + 2;

            x = _nullSizeW + _spaceShipInfoW + index * _spaceShipRewardW;
            // Only the last reward uses the narrow end width; the other two branches both use the
            // ordinary width.
            if (index == _dashRewardList.Count - 1)
            {
                cellWidth = _spaceShipRewardEndW;
            }
            else if (index == _dashRewardList.Count - 2)
            {
                cellWidth = _spaceShipRewardW;
            }
            else
            {
                cellWidth = _spaceShipRewardW;
            }
        }

        float posX = x - _listNode.size.x / 2 + cellWidth;
        // The no-score ship case gives 296 − 667 < 0, which clamps to 0.
        posX = Mathf.Max(0, posX);

        return new Vector2(posX, realIndex);
    }

    private void PlayScrollAnimation(TweenCallback callback)
    {
        // The target is the cell at _rollIndex, looked up the same way the entries of _cellXList
        // were built.
        Vector2 xv = GetGotoNodeX(_hadScore, _rollIndex);

        Common.Log("xv xv " + xv);
        float ut = _frameTime * xv.y;
        // The time is zero only when the list index is 0, meaning no score and no reward reached;
        // the callback then runs at once with nothing animated.
        if (ut == 0)
        {
            callback();
        }
        else
        {
            float timeInterval = 0;
            int crossCellIndex = 0;
            // With the fixed widths the x values grow with index, so this finds the last entry
            // that does not go past the target, which is the target cell itself.
            for (int index = 0; index < _cellXList.Count; index++)
            {
                Vector2 xyp = ListConvert.objectValue<Vector2>(_cellXList, index);
                if (xyp.x <= xv.x)
                {
                    crossCellIndex = index;
                }
            }
            // Each cell up to the target is scheduled with a delay growing by _frameTime (0, 0.4,
            // 0.8 s and so on), so the scrolls play one after another. Only the final cell carries
            // the callback.
            for (int index = 0; index < _cellXList.Count; index++)
            {
                Vector2 xyp = ListConvert.objectValue<Vector2>(_cellXList, index);
                if (xyp.x <= xv.x)
                {
                    if (crossCellIndex == index)
                    {
                        PlayCellAnimation(timeInterval, xyp, callback);
                        timeInterval += _frameTime;
                    }
                    else
                    {
                        PlayCellAnimation(timeInterval, xyp);
                        timeInterval += _frameTime;
                    }
                }
            }
        }
    }

    private void PlayCellAnimation(float delayTime, Vector2 xv, TweenCallback callback = null)
    {
        // The y value is the list item index; 1 is the ship cell, which fills its left bar and has
        // no collect effect.
        int index = ObjectConvert.toInt(xv.y);
        if (index == 1)
        {
            Desc_ShipDash.UI_DashEndProgessShipNode spaceShipNode = GetCellNode(index) as Desc_ShipDash.UI_DashEndProgessShipNode;
            PlayScollCellAnimation(delayTime, xv.x, callback);
            PlayBarAnimation(delayTime, spaceShipNode.m_leftBar, index, null, false, false, spaceShipNode.m_grayIcon);
        }
        else
        {
            Desc_ShipDash.DashEndProgessItem node = GetCellNode(index) as Desc_ShipDash.DashEndProgessItem;
            PlayScollCellAnimation(delayTime, xv.x, callback);
            // The end item fills its right bar on the eased curve and plays its collect effect at
            // 100. Other items fill the middle bar and fire at 50, and they use the eased curve
            // only when they are the final cell, which is when callback is set.
            if (node.IsEnd)
            {
                PlayBarAnimation(delayTime, node.m_rightBar, index, delegate ()
                {
                    node.PlayGetAnimation();
                }, true, true, node.m_grayIcon);
            }
            else
            {
                PlayBarAnimation(delayTime, node.m_middleBar, index, delegate ()
                {
                    node.PlayGetAnimation();
                }, false, callback != null, node.m_grayIcon);
            }
        }
    }

    private void PlayScollCellAnimation(float delayTime, float xp, TweenCallback callback)
    {
        // Tweens the scroll pane from its current posX to xp over _frameTime after the delay.
        // Intermediate scrolls are linear and the final one eases, and the callback is attached
        // only to the final one.
        Tween tween = DOTween.To(delegate ()
        {
            return _listNode.scrollPane.posX;
        }, delegate (float x)
        {
            _listNode.scrollPane.SetPosX(x);
        }, xp, _frameTime);
        if (callback != null)
        {
            tween.setCurveEase(0.75f, 1f, 0.78f, 1f);
        }
        else
        {
            tween.SetEase(Ease.Linear);
        }

        Sequence seq = DOTween.Sequence();
        seq.SetTarget(this);

        seq.AppendInterval(delayTime);
        seq.Append(tween);

        if (callback != null)
        {
            seq.OnComplete(callback);
        }
    }

    private void PlayBarAnimation(float delayTime, GProgressBar bar, int index, TweenCallback callback, bool isEnd, bool playEnd, GImage garyIcon)
    {
        // Tweens an int from 0 to 100 onto the bar over _frameTime. The setter fires the callback
        // once the value reaches 50 for ordinary items, or 100 for the end item.
        Tween tween = DOTween.To(delegate ()
        {
            return 0;
        }, delegate (int x)
        {
            bar.value = x;
            if (x >= 50 && isEnd == false)
            {
                if (callback != null)
                {
                    callback();
                }
            }
            else if (x >= 100 && isEnd == true)
            {
                if (callback != null)
                {
                    callback();
                }
            }
        }, 100, _frameTime);

        if (playEnd)
        {
            tween.setCurveEase(0.75f, 1f, 0.78f, 1f);
        }
        else
        {
            tween.SetEase(Ease.Linear);
        }

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(delayTime);
        seq.Append(tween);
        seq.SetTarget(this);
        // Hides the gray icon and marks the entry played and no longer history, so any later
        // render keeps the bar full and the icon hidden. This relies on index being the list item
        // index, which matches _spaceShipDashRewardList.
        seq.OnComplete(delegate ()
        {
            garyIcon.visible = false;

            Dictionary<string, object> progressConfig = ListConvert.dictionaryValue<Dictionary<string, object>>(_spaceShipDashRewardList, index);
            if (progressConfig != null)
            {
                progressConfig["isPlayed"] = true;
                progressConfig["isHistory"] = false;
            }
        });
    }

    private void ScoreLabelAnimation()
    {
        // The label grows from scale 0 and pulses 1.1, 1, 1.1, 1 at 1/15 s per step, then pauses
        // 1/15 s. After that the strip scroll starts, with OnShown as its completion.
        Sequence animationSequence = DOTween.Sequence();
        animationSequence.SetTarget(this);
        animationSequence.Append(_mainNode.m_scoreLabel.TweenScale(new Vector2(1.1f, 1.1f), 1 / 15f).SetEase(Ease.InOutSine));
        animationSequence.Append(_mainNode.m_scoreLabel.TweenScale(new Vector2(1f, 1f), 1 / 15f).SetEase(Ease.InOutSine));
        animationSequence.Append(_mainNode.m_scoreLabel.TweenScale(new Vector2(1.1f, 1.1f), 1 / 15f).SetEase(Ease.InOutSine));
        animationSequence.Append(_mainNode.m_scoreLabel.TweenScale(new Vector2(1f, 1f), 1 / 15f).SetEase(Ease.InOutSine));
        animationSequence.AppendInterval(1 / 15f);
        animationSequence.OnComplete(delegate ()
        {
            PlayScrollAnimation(OnShown);
        });
    }
}
