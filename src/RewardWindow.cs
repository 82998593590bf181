/*
 * Shows a queue of reward popups, one per entry of the list it is given; each entry holds a title,
 * reward configs and optional sacrifice flags. OnInit reads only the first entry. Closing removes
 * that entry and, if more remain, opens a new RewardWindow on the same list and passes the OnClose
 * handlers on, so OnClose fires only after the last popup. With playAnimation the window first
 * tweens the first reward's icon and then pops up the content, hiding the background and blocking
 * close until OnShown clears the flag; otherwise the whole content scales in.
 */
using System.Collections.Generic;
using DG.Tweening;
using Desc_Reward;
using FairyGUI;
using UnityEngine;
using QuavoLin;
using QuavoLin.NotificationCenter;

public class RewardWindow : PopupWindow {
    //--------------------VARIABLES-------------------------
    private List<object> _rewards;
    private RewardPopupNode _mainNode;

    public event OnRewardClose OnClose;

    public const string WindowResourceName = "RewardPopupNode";

    public bool IsExplore = false;
    public bool IsShipAttack = false;

    private bool _playAnimation = false;

    /// <summary>
    /// A call with only the list binds to this overload rather than to the one with the optional
    /// flag, so chained windows never animate.
    /// </summary>
    public RewardWindow(List<object> rewards) {
        _rewards = rewards;

        InitUI();
    }

    public RewardWindow(List<object> rewards, bool playAnimation = false)
    {
        _rewards = rewards;

        _playAnimation = playAnimation;

        InitUI();
    }

    /// <summary>
    /// 主节点
    /// </summary>
    public RewardPopupNode MainNode {
        get { return _mainNode; }
    }

    public bool PlayAnimation
    {
        get { return _playAnimation; }
    }

    private void InitUI()
    {
        this.HadTopUI = false;
        this.HadGaussianBlur = true;

        //Set you package name and resource name.
        this.PackageName = "Desc_Reward";
        this.ResourceName = WindowResourceName;
    }

    #region Disposable
    public override void Dispose()
    {
        base.Dispose();
    }
    #endregion

    #region PopupWindow
    protected override void OnInit()
    {
        base.OnInit();

        Dictionary<string, object> dic = ObjectConvert.toDictionary(_rewards[0]);
        string _title = DictionaryConvert.stringValue(dic, "title");
        // The title falls back to a localized default when the entry has none.
        if (_title == null) {
            _title = Common.LocalizedStringForKey("获得奖励");
        }

        bool sacrificeStartReward = DictionaryConvert.boolValue(dic, "sacrificeStartReward");
        bool sacrificeKillReward = DictionaryConvert.boolValue(dic, "sacrificeKillReward");

        List<object> _rewardConfigs = DictionaryConvert.listValue(dic, "rewards");
        _mainNode = this.contentPane as RewardPopupNode;

        if (sacrificeStartReward) {
            _mainNode.RewardType = "startReward";
        }
        // When both flags are set, the kill reward type wins because it is assigned last.
        if (sacrificeKillReward) {
            _mainNode.RewardType = "killReward";
        }
        _mainNode.RewardTitle = _title;
        _mainNode.RewardConfigs = _rewardConfigs;

        _mainNode.m_node.m_okButton.onClick.Add(CloseBtnEvent);
        // The icon and the content start at scale 0 and the background is hidden; the icon shows
        // the first reward config's image and starts 22 units lower.
        if (_playAnimation)
        {
            _mainNode.m_icon.visible = true;
            _mainNode.m_icon.scale = new Vector2(0f, 0f);
            _mainNode.m_node.scale = new Vector2(0f, 0f);

            Dictionary<string, object> configDic = ObjectConvert.toDictionary(_rewardConfigs[0]);
            string key = DictionaryConvert.stringValue(configDic, "key");
            
            Dictionary<string, object> objectConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
            string url = DictionaryConvert.stringValue<string, object>(objectConfig, "url");
            _mainNode.m_icon.url = url;

            _mainNode.m_icon.scale = new Vector2(0f, 0f);
            _mainNode.m_icon.xy = new Vector2(_mainNode.m_icon.x, _mainNode.m_icon.y + 22);

            this.BackgroundNode.visible = false;
        }
        else 
        {
            _mainNode.m_icon.visible = false;
            // The content scales from its centre, starting at 0 so that DoShowAnimation can grow
            // it.
            _mainNode.SetPivot(0.5f, 0.5f);
            _mainNode.SetScale(0, 0);
        }

    }
    public override void CloseBtnEvent()
    {
        // Close is ignored while the entry animation is pending; OnShown clears the flag.
        if (_playAnimation)
        {
            return;
        }

        base.CloseBtnEvent();

        // This changes the caller's list: the shown entry is removed and the remaining list goes
        // to the next window.
        _rewards.RemoveAt(0);
        if (_rewards.Count > 0) {

            RewardWindow rewardWindow = new RewardWindow(_rewards);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(rewardWindow);
            rewardWindow.OnClose += OnClose;
        }
        else
        {
            if (OnClose != null)
            {
                OnClose();
            }
        }
    }

    /// <summary>
    /// Runs two sequences of about 0.6 seconds each on the icon at the same time. One is a
    /// squash-and-stretch scale ending at 1; the other is a bounce that moves it up to 140 units
    /// above the m_tempIcon y, down to 2 below, up to 32 above, then settles on it. Only the scale
    /// sequence continues into MainShowAnimation.
    /// </summary>
    private void PlayShowAnimation()
    {
        float posY = _mainNode.m_tempIcon.y - 140;
        float posY1 = _mainNode.m_tempIcon.y + 2;
        float posY2 = _mainNode.m_tempIcon.y - 32;
        float posY3 = _mainNode.m_tempIcon.y;
      
        Sequence seq = DOTween.Sequence();
        // Using the window as the tween target groups these tweens under it in DOTween.
        seq.SetTarget(this);
        seq.Append(_mainNode.m_icon.TweenScale(new Vector2(0.9250000f, 1.025000f), 0.1666667f).setCurveEase(0.15f, 0.2f, 0.523f, 1f))
           .Append(_mainNode.m_icon.TweenScale(new Vector2(1.075000f, 0.9500000f), 0.1333333f).setCurveEase(0.2380f, 0f, 0.753f, 1))
           .Append(_mainNode.m_icon.TweenScale(new Vector2(0.975f, 0.975f), 0.1000000f).setCurveEase(0.2380f,0.0f,0.753f, 1))
           .Append(_mainNode.m_icon.TweenScale(new Vector2(1f,1f),0.1f).setCurveEase(0.2380f, 0f, 0.753f, 1))
           .AppendInterval(0.1f)
           .OnComplete(MainShowAnimation);
        //Move
        Sequence seq1 = DOTween.Sequence();
        seq1.SetTarget(this);
        seq1.Append(_mainNode.m_icon.TweenMoveY(posY, 0.1333333f).setCurveEase(0.076f, 0.45f, 0.476f, 1f))
             .Append(_mainNode.m_icon.TweenMoveY(posY1, 0.1f).setCurveEase(0.4690f,0,0.7769f, 0.41f))
             .Append(_mainNode.m_icon.TweenMoveY(posY2, 0.1333333f).setCurveEase(0.2380f,0.0f,0.753f, 1))
             .Append(_mainNode.m_icon.TweenMoveY(posY3, 0.1333333f).setCurveEase(0.2380f, 0f, 0.753f, 1))
            .AppendInterval(0.1f);
    }

    /// <summary>
    /// Hides the icon and pops the content to 1.1 and back to 1 over 0.2 seconds, then calls
    /// OnShown.
    /// </summary>
    private void MainShowAnimation()
    {
        if (_playAnimation)
        {
            _mainNode.m_icon.visible = false;

            Sequence seq = DOTween.Sequence();
            seq.SetTarget(this);
            seq.Append(_mainNode.m_node.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
                .Append(_mainNode.m_node.TweenScale(new Vector2(1f, 1f), 0.1f).SetEase(Ease.InOutSine))
                .OnComplete(OnShown);
        }
        else
        {
            base.OnShown();
        }
    }

    /// <summary>
    /// Replaces the base show animation with either the icon sequence or a 1.05 scale pulse on the
    /// whole content; both end in OnShown.
    /// </summary>
    protected override void DoShowAnimation()
    {
        if (_playAnimation)
        {
            PlayShowAnimation();
        }
        else
        {
            Sequence seq = DOTween.Sequence();
            seq.SetTarget(this);
            seq.Append(_mainNode.TweenScale(new Vector2(1.05f, 1.05f), 0.1f).SetEase(Ease.InOutSine))
               .Append(_mainNode.TweenScale(new Vector2(1f, 1f), 0.1f).SetEase(Ease.InOutSine))
               .OnComplete(OnShown);
        }
    }

    /// <summary>
    /// Ends the animated mode so that closing works and the background reappears, then posts the
    /// guide notification each time the window is shown.
    /// </summary>
    protected override void OnShown()
    {
        base.OnShown();

        if (_playAnimation)
        {
            _playAnimation = false;
            this.BackgroundNode.visible = true;
        }

        NotificationCenter.Default.Post("GuideStepInWaitRewardPopupWindowAnimationNotification");
    }

    #endregion
}
