/*
 * Shows a reward popup whose progress bar fills as the player's count of pending friend requests
 * grows. The count last animated to is kept in user defaults under AddFriendRewardCount.
 * ReloadView compares that stored count with the live pendingCount and, when the live one is
 * higher, sets _needPlay and puts the bar back at the stored value. After the pop-in animation,
 * PlayShowAllAnimation tweens the bar forward and triggers each reward node it passes.
 * PlayShowAllAnimationEnd then saves the new count and reloads. Data-reload and popup-hide
 * notifications repeat the reload and replay only while this window is the topmost popup.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using MiviZo;
using QuavoLin.NotificationCenter;

/// <summary>
/// 加好友领奖励的主界面
/// </summary>
public class AddFriendRewardMainWindow : PopupWindow
{
    //加了多少个好友
    public const string AddFriendRewardCount = "AddFriendRewardCount";
    private AddFriendRewardUISource _uiSource;
    private Desc_AddFriendReward.UI_AddFriendRewardMain _mainNode;
    private Desc_AddFriendReward.UI_AddFriendNode _node;
    private List<Desc_AddFriendReward.GrabRewardStatus> _claimedButtonList;
    /// <summary>
    /// Bar values reached at the breakpoints 5, 10, 20 and 40 in GetBarValue, whose segment slopes
    /// are chosen so each segment ends on the next entry.
    /// </summary>
    private float[] _loadingProgress = new float[] {15f, 44f, 72f, 100f};
    /// <summary>
    /// Endless pulse on the send button; it exists only after OnShown, so the touch handlers check
    /// it for null.
    /// </summary>
    private Sequence _buttonSequence;

    public AddFriendRewardMainWindow()
    {
        _uiSource = new AddFriendRewardUISource();
        AddUISource(_uiSource);  //加资源库
        HadGaussianBlur = true; //是否高斯模糊
        HadTopUI = false;  //是否有顶部ui
        PackageName = "Desc_AddFriendReward";  //加配置，此项装载的是Package名字
        ResourceName = "AddFriendRewardMain";   //加配置，资源的名字
        _claimedButtonList = new List<Desc_AddFriendReward.GrabRewardStatus>();
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    private void InviteButtonTouchBeginEvent()
    {
        if (_buttonSequence != null)
        {
            _buttonSequence.Pause();
        }
    }

    private void InviteButtonTouchEndEvent()
    {
        if (_buttonSequence != null)
        {
            _buttonSequence.Play();
        }
    }

    /// <summary>
    /// 播放弹出动画
    /// </summary>
    protected override void DoShowAnimation()
    {
        var temporarySequence = DOTween.Sequence();
        temporarySequence.SetTarget(this);
        // OnInit sets the scale to 0, so the window grows to 1.05, settles back to 1 over 0.2 s in
        // all, and only then runs OnShown.
        temporarySequence.Append(_mainNode.TweenScale(new Vector2(1.05f, 1.05f), 0.1f).SetEase(Ease.OutQuad))
            .Append(_mainNode.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.OutQuad)).OnComplete(OnShown);
    }

    /// <summary>
    /// 展示弹出动画后执行
    /// </summary>
    protected override void OnShown()
    {
        base.OnShown();
        _buttonSequence = DOTween.Sequence();
        _buttonSequence.SetTarget(this);
        // Yoyo with -1 loops pulses between 0.9 and 1 forever until the sequence is killed.
        _buttonSequence.Append(_node.m_sendNowButton.TweenScale(new Vector2(0.9f, 0.9f), 0.333333f).SetEase(Ease.OutQuad))
            .Append(_node.m_sendNowButton.TweenScale(new Vector2(1, 1), 0.333333f).SetEase(Ease.OutQuad)).SetLoops(-1, LoopType.Yoyo);
        var temporarySequence = DOTween.Sequence();
        temporarySequence.SetTarget(this);
        // Waits 0.1 s after the pop-in before starting the progress fill.
        temporarySequence.AppendInterval(0.1f).OnComplete(PlayShowAllAnimation);
    }

    private bool _needPlay;
    private bool _playing;
    private int _invitCurrentCount;
    private int _localCount;
    private int _playCount;

    /// <summary>
    /// 播放动画
    /// </summary>
    private void PlayShowAllAnimation()
    {
        // Nothing to animate unless ReloadView found a count rise; _playing stops a second
        // notification from starting an overlapping fill.
        if (!_needPlay)
        {
            return;
        }
        if (_playing)
        {
            return;
        }
        _playing = true;
        var progressBar = _node.m_progressBar;
        var seq = DOTween.Sequence();
        seq.SetTarget(this);
        // Pops the count label to 1.2, swaps in the new count at full size, and scales back, about
        // 0.13 s in all.
        seq.Append(_node.m_sendAppliCount.TweenScale(new Vector2(1.2f, 1.2f), 1f / 15).SetEase(Ease.OutQuad)).AppendCallback(() =>
        {
            _node.m_sendAppliCount.text = ObjectConvert.toString(_invitCurrentCount);
        }).Append(_node.m_sendAppliCount.TweenScale(new Vector2(1, 1), 1f/15).SetEase(Ease.OutQuad));
        var temporarySequence = DOTween.To(() =>
        {
            return progressBar.value;
        } ,
        (x) =>
        {
            progressBar.value = x;
            // Runs on every tween step. A reward fires once the bar passes its own threshold, and
            // only if its count is at or above the starting count, so rewards reached earlier do
            // not replay.
            for (int index = 0; index < _claimedButtonList.Count; index++)
            {
                var status = _claimedButtonList[index];
                if (status.Config != null && !status.Playing)
                {
                    var count = DictionaryConvert.intValue(status.Config, "count");
                    var progressf = GetBarValue(count);
                    if (x >= progressf && count >= _playCount)
                    {
                        status.ClaimedButtonAnimation();
                    }
                }
            }
        },
        GetBarValue(_invitCurrentCount),
        (_invitCurrentCount - _playCount) * 1f / 6).SetEase(Ease.OutQuad).SetUpdate(true).SetTarget(this).OnComplete(PlayShowAllAnimationEnd);
    }

    /// <summary>
    /// 动画播放结束
    /// </summary>
    private void PlayShowAllAnimationEnd()
    {
        // Saves the count so reopening the window does not replay the same fill. The reload then
        // normally clears _needPlay, but if pendingCount rose during the tween, the next call
        // animates just the new increment.
        Common.SetIntegerToUserDefaults(_invitCurrentCount, AddFriendRewardCount);
        _needPlay = false;
        _playing = false;
        ReloadView();
        PlayShowAllAnimation();
    }

    /// <summary>
    /// 当我们的界面打开,或者切换资源后触发
    /// 初始化完即完成，没有触发Contentpane
    ///
    /// in open or change resources this function will be called
    /// after initialized
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        // Scale 0 with a centred pivot is the start state that DoShowAnimation grows from.
        _mainNode = contentPane as Desc_AddFriendReward.UI_AddFriendRewardMain;
        _mainNode.SetPivot(0.5f, 0.5f);
        _mainNode.scale = new Vector2(0, 0);
        _node = _mainNode.m_node;
        _node.m_sendNowButton.onClick.Add(SendNowButtonEvent);
        _node.m_sendNowButton.onTouchBegin.Add(InviteButtonTouchBeginEvent);
        _node.m_sendNowButton.onTouchEnd.Add(InviteButtonTouchEndEvent);
        // The order of the four nodes is the order they receive entries from PendingRewardConfig
        // in ReloadView.
        _claimedButtonList.Add(_node.m_reward05 as Desc_AddFriendReward.GrabRewardStatus);
        _claimedButtonList.Add(_node.m_reward10 as Desc_AddFriendReward.GrabRewardStatus);
        _claimedButtonList.Add(_node.m_reward20 as Desc_AddFriendReward.GrabRewardStatus);
        _claimedButtonList.Add(_node.m_reward40 as Desc_AddFriendReward.GrabRewardStatus);
        ReloadView();
        NotificationCenter.Default.Register("PendingsDataReloadNotification", this, (msg) =>
        {
            //我们只有显示的时候执行本身的
            var topWindow = GRoot.inst.GetTopWindow() as PopupWindow;
            // Runs the refresh only when the topmost popup has this window's ResourceName, so
            // updates arriving while another popup covers it are deferred until that popup hides.
            if (topWindow != null && topWindow.ResourceName.Equals(ResourceName))
            {
                ReloadView();
                PlayShowAllAnimation();
            }
        });
        NotificationCenter.Default.Register("ClaimAddRewardResult", this, (msg) =>
        {
            var msgs = msg.UserInfo as HTTPMessage;
            if (msgs.ErrorCode == ServerErrorCode.NoError)
            {
                var alertWindow = new AlertWindow(string.Empty, Common.LocalizedStringForKey("Gifts grabbed are sent to mailbox."),
                    AlertWindowStatus.OkTitle);
                PopupDataHandler.Instance.ShowWindow(alertWindow);
            }
        });
        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, (msg) =>
        {
            //我们只有显示的时候执行本身的
            var topWindow = GRoot.inst.GetTopWindow() as PopupWindow;
            if (topWindow != null && topWindow.ResourceName.Equals(ResourceName))
            {
                ReloadView();
                PlayShowAllAnimation();
            }
        });
    }

    /// <summary>
    /// Piecewise-linear map from friend count to bar value: 3 per friend up to 5 (15), 5.8 per
    /// friend up to 10 (44), 2.8 per friend up to 20 (72), 1.4 per friend up to 40 (100), and 100
    /// for anything above. For example, 15 gives 44 + 5 × 2.8 = 58.
    /// </summary>
    private float GetBarValue(int count)
    {
        if (count <= 5)
        {
            return 3 * count;
        }
        if (count > 5 && count <= 10)
        {
            return _loadingProgress[0] + (count - 5)*5.8f;
        }
        if (count > 10 && count <= 20)
        {
            return _loadingProgress[1] + (count - 10)*2.8f;
        }
        if (count > 20 && count <= 40)
        {
            return _loadingProgress[2] + (count - 20)*1.4f;
        }
        return _loadingProgress[3];
    }

    /// <summary>
    /// 刷新界面UI
    /// </summary>
    private void ReloadView()
    {
        // While a fill is pending or running, the view is left alone so the animation's start
        // point is not overwritten.
        if (_needPlay)
        {
            return;
        }
        _playCount = 0;
        _localCount = Common.IntegerFromUserDefaults(AddFriendRewardCount);
        _invitCurrentCount = ObjectConvert.toInt(FriendDataHandler.Instance.GetUserData("pendingCount"));
        // With stored 3 and live 12, the bar starts at 3 (value 9) and animates to 12. With no
        // rise, or a zero live count, the live count is shown directly.
        if (_invitCurrentCount > 0 && _localCount < _invitCurrentCount)
        {
            _playCount = _localCount;
            _needPlay = true;
        }
        else
        {
            _playCount = _invitCurrentCount;
            _needPlay = false;
        }
        var progressBar = _node.m_progressBar;
        float value = GetBarValue(_playCount);
        progressBar.value = value;
        _node.m_sendAppliCount.text = _playCount.ToString();
        var rewardConfig = FriendDataHandler.Instance.PendingRewardConfig;
        int index = 0;
        // Configs are handed out in enumeration order; entries beyond the four nodes are ignored.
        foreach (var cVal in rewardConfig)
        {
            if (index < _claimedButtonList.Count)
            {
                var config = ObjectConvert.toDictionary(cVal.Value);
                var grabCount = DictionaryConvert.intValue(config, "count");
                var node = _claimedButtonList[index];
                node.Config = config;
                index++;
                if (_needPlay)
                {
                    if (grabCount >= _playCount)
                    {
                        var status = node.GetClaimAddRewardStatus();
                        // Rewards still ahead of the animation start are forced to look unreached,
                        // so the fill can reveal them with ClaimedButtonAnimation.
                        if (status.Equals("canGrabed") || status.Equals("hadGrabed"))
                        {
                            node.m_status.selectedPage = "unReach";
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 发送好友请求
    /// </summary>
    private void SendNowButtonEvent()
    {
        // Tags the friend flow with this window as its source before opening the add-friend tab.
        UserDataHandler.Instance.AddFriendScene = "addFriendReward";
        var wc = new FriendWindow(FriendWindow.FriendWindowTabFriend, FriendWindow.FriendWindowFriendTabAdd);
        PopupDataHandler.Instance.ShowWindow(wc);
    }
}
