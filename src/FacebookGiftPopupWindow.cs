/*
 * Shows a Facebook reward popup that switches between a bind-reward view and an invite-progress
 * view, depending on whether the user is bound and on the bind reward status. OnInit wires the UI
 * parts, runs ReloadView to pick the status, and then fills whichever of the bind or invite views
 * matches it. OnInit also registers notification handlers that refresh the popup after login,
 * binding, invite requests and reward claims. Opening scales the popup in, then OnShown starts a
 * looping button pulse and, after a short delay, the progress animation. That animation runs from
 * the last invite count saved in user defaults up to the server's count, saves the new count and
 * reloads, coordinated through _needPlay, _playing and _playCount.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using DG.Tweening;
using UnityEngine;
using QuavoLin.NotificationCenter;

public class FacebookGiftPopupWindow : PopupWindow
{
    /// <summary>
    /// User-defaults key for the invite count that was last fully animated; PlayShowAllAnimationEnd
    /// writes it and ReloadInvite compares it with the server count to decide whether to animate.
    /// </summary>
    public const string FacebookInviteCount = "FacebookInviteCount";

    private FacebookGiftUISource _uiSource;

    private Desc_FacebookGift.UI_FacebookGiftPopupNode _mainNode;

    private Desc_FacebookGift.UI_FacebookItemNode _node;

    private Desc_Common.UI_InviteButton _inviteButton;

    /// <summary>
    /// Milestone labels, matched by index with _claimedButtonList and with the entries of the count
    /// reward data in ReloadInvite.
    /// </summary>
    private List<GTextField> _scaleLabelList;

    private List<Desc_FacebookGift.ClaimedButton> _claimedButtonList;

    /// <summary>
    /// Endless pulse of the invite button, created in OnShown and null before that; touching the
    /// button pauses it and releasing resumes it.
    /// </summary>
    private Sequence _buttonSequence;

    /// <summary>
    /// Bar percent per invite, clamped by GetBarValue: 6 invites give 90 and 7 give 105, shown as
    /// 100.
    /// </summary>
    private int _barScale = 15;

    private int _invitCurrentCount;

    private int _localCount;

    /// <summary>
    /// Count the invite animation starts from; the label and bar first show this value and later
    /// grow to _invitCurrentCount.
    /// </summary>
    private int _playCount;

    /// <summary>
    /// Set by ReloadInvite when the server count is above the stored count; while it is true
    /// ReloadInvite returns early, so a refresh cannot reset the label and bar in the middle of a
    /// run.
    /// </summary>
    private bool _needPlay;

    /// <summary>
    /// Keeps a second progress tween from starting while one is running.
    /// </summary>
    private bool _playing;

    /// <summary>
    /// Set only by ReloadView; ReloadInvite and ReloadBind each do nothing unless it matches their
    /// view.
    /// </summary>
    private FacebookGiftStatus _status;

    public FacebookGiftPopupWindow()
    {
        _uiSource = new FacebookGiftUISource();
        AddUISource(_uiSource);

        HadGaussianBlur = true;
        HadTopUI = false;

        PackageName = "Desc_FacebookGift";
        ResourceName = "FacebookGiftPopupNode";

        _scaleLabelList = new List<GTextField>();
        _claimedButtonList = new List<Desc_FacebookGift.ClaimedButton>();
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void DoShowAnimation()
    {
        // OnInit leaves the main node at scale 0, so this grows it to 1.05 and settles it at 1
        // over 0.2s, calling OnShown on completion.
        var seq = DOTween.Sequence();
        seq.SetTarget(this);
        seq.Append(_mainNode.TweenScale(new Vector2(1.05f, 1.05f), 0.1f).SetEase(Ease.InBack));
        seq.Append(_mainNode.TweenScale(new Vector2(1f, 1f), 0.1f).SetEase(Ease.InBack));
        seq.OnComplete(OnShown);
    }

    protected override void OnShown()
    {
        base.OnShown();

        _buttonSequence = DOTween.Sequence();
        _buttonSequence.SetTarget(this);
        _buttonSequence.Append(_node.m_inviteButton.TweenScale(new Vector2(0.9f, 0.9f), 1.0f / 3.0f).SetEase(Ease.InOutSine));
        _buttonSequence.Append(_node.m_inviteButton.TweenScale(new Vector2(1f, 1f), 1.0f / 3.0f).SetEase(Ease.InOutSine));
        // A loop count of -1 repeats without end, and Yoyo plays the shrink-and-grow back and
        // forth.
        _buttonSequence.SetLoops(-1, LoopType.Yoyo);

        // A 0.1s wait before the progress animation; PlayShowAllAnimation does nothing unless
        // ReloadInvite has set _needPlay.
        var seq = DOTween.Sequence();
        seq.SetTarget(this);
        seq.AppendInterval(0.1f);
        seq.OnComplete(PlayShowAllAnimation);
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

    private void PlayShowAllAnimation()
    {
        if (!_needPlay)
        {
            return;
        }

        if (_playing)
        {
            return;
        }

        _playing = true;

        var seq = DOTween.Sequence();
        seq.SetTarget(this);
        // The count label swells to 1.2 and shrinks back, each half lasting 2*0.1/3 seconds (about
        // 0.067s), and its text switches to the current count at the peak.
        seq.Append(_node.m_inviteNode.m_invitCountLabel.TweenScale(new Vector2(1.2f, 1.2f), 2.0f * 0.1f / 3.0f).SetEase(Ease.InOutSine));
        seq.AppendCallback(delegate ()
        {
            _node.m_inviteNode.m_invitCountLabel.text = _invitCurrentCount.toString();
        });
        seq.Append(_node.m_inviteNode.m_invitCountLabel.TweenScale(new Vector2(1f, 1f), 2.0f * 0.1f / 3.0f).SetEase(Ease.InOutSine));

        var friendsBar = _node.m_inviteNode.m_friendsBar;
        int barValue = GetBarValue(_invitCurrentCount);
        // Each new invite adds 1/6 second: going from 3 to 9 invites takes 1.0s.
        float time = (_invitCurrentCount - _playCount) * 1.0f / 6.0f;
        // Tweens the bar from its present value, which ReloadInvite set from _playCount, to the
        // clamped bar value of the current count; SetUpdate(true) keeps it running when the time
        // scale is 0.
        DOTween.To(delegate() { return friendsBar.value; }, delegate(double x) 
        {
            friendsBar.value = x;

            for (int i=0; i < _claimedButtonList.Count; ++i)
            {
                var claimedButton = _claimedButtonList[i];
                // On each step, a milestone button with a config that is not already playing
                // starts its animation once the bar reaches its threshold. Milestones below
                // _playCount were passed on an earlier open and are not replayed: with a start of
                // 3 and a milestone at 2, the check count >= _playCount fails.
                if (claimedButton.Config != null && !claimedButton.Playing)
                {
                    var count = DictionaryConvert.intValue(claimedButton.Config, "count", 0);
                    var value = GetBarValue(count);
                    if (x >= value && count >= _playCount)
                    {
                        claimedButton.ClaimedButtonAnimation();
                    }
                }
            }
        }, barValue, time).SetTarget(this).SetEase(Ease.InOutSine).SetUpdate(true).OnComplete(PlayShowAllAnimationEnd);
    }

    private void PlayShowAllAnimationEnd()
    {
        // Saving the count first means ReloadInvite now sees the stored and server counts as equal
        // and shows the final state. The last call starts a new run only if the server count grew
        // during the animation.
        Common.SetIntegerToUserDefaults(_invitCurrentCount, FacebookInviteCount);
        _needPlay = false;
        _playing = false;
        ReloadInvite();
        PlayShowAllAnimation();
    }

    protected override void OnInit()
    {
        base.OnInit();

        _mainNode = this.contentPane as Desc_FacebookGift.UI_FacebookGiftPopupNode;
        _mainNode.SetPivot(0.5f, 0.5f);
        // Starting from scale 0 lets DoShowAnimation grow the popup from nothing.
        _mainNode.scale = new Vector2(0f, 0f);

        _node = _mainNode.m_node;
        _inviteButton = _node.m_inviteButton as Desc_Common.UI_InviteButton;
        _inviteButton.onClick.Add(InviteButtonEvent);
        _inviteButton.onTouchBegin.Add(InviteButtonTouchBeginEvent);
        _inviteButton.onTouchEnd.Add(InviteButtonTouchEndEvent);

        // Order matters: label i and button i both belong to the i-th count reward entry.
        _scaleLabelList.Add(_node.m_inviteNode.m_scaleLabel1);
        _scaleLabelList.Add(_node.m_inviteNode.m_scaleLabel2);
        _scaleLabelList.Add(_node.m_inviteNode.m_scaleLabel3);
        _scaleLabelList.Add(_node.m_inviteNode.m_scaleLabel4);

        _claimedButtonList.Add(_node.m_inviteNode.m_button1 as Desc_FacebookGift.ClaimedButton);
        _claimedButtonList.Add(_node.m_inviteNode.m_button2 as Desc_FacebookGift.ClaimedButton);
        _claimedButtonList.Add(_node.m_inviteNode.m_button3 as Desc_FacebookGift.ClaimedButton);
        _claimedButtonList.Add(_node.m_inviteNode.m_button4 as Desc_FacebookGift.ClaimedButton);

        // ReloadView must run first because it sets _status, and only the reload matching that
        // status then does anything.
        ReloadView();
        ReloadBind();
        ReloadInvite();

        NotificationCenter.Default.Register("AppRequestResult", this, delegate (NotificationMessage msg)
        {
            AppRequestResult(msg);
        });

        NotificationCenter.Default.Register("LoginSuccess", this, delegate (NotificationMessage msg)
        {
            _node.m_inviteButton.touchable = true;
            ReloadAllView();

            // After logging in, a bound user with bind reward status 0 or 2 goes straight on to
            // the invite window flow.
            int bindRewardStatus = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetBindFacebookRewardStatus();
            bool isBind = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.CheckFacebookBindSocial();
            if (isBind)
            {
                if (bindRewardStatus == 0 || bindRewardStatus == 2)
                {
                    BindOrInviteFriendNotification();
                }
            }
        });

        NotificationCenter.Default.Register("LoginFailed", this, delegate (NotificationMessage msg)
        {
            ReloadAllView();
            _node.m_inviteButton.touchable = true;
        });

        NotificationCenter.Default.Register("UserBindThirdIdConfirmNotification", this, delegate (NotificationMessage msg)
        {
            UserBindThirdIdConfirm();
        });

        NotificationCenter.Default.Register("UserAcceptBindThirdIdRewardNotification", this, delegate (NotificationMessage msg)
        {
            _node.m_inviteButton.touchable = true;
            ReloadAllView();

            // After the bind reward is accepted, shows its reward list in a reward popup, but only
            // when a positive reward id exists.
            var bindRewardID = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetBindFacebookRewardId("bindFacebookReward");
            if (bindRewardID > 0)
            {
                var config = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(bindRewardID);
                var rewards = DictionaryConvert.listValue(config, "list", null);
                
                var item = new Dictionary<string, object>();
                item.Add("title", Common.LocalizedStringForKey("获得"));
                item.Add("rewards", rewards);
                
                var popup = new RewardWindow(new List<object>() { item }, false);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(popup);
            }
        });

        NotificationCenter.Default.Register("ClaimInviteRewardResult", this, delegate (NotificationMessage msg)
        {
            // Shows a plain OK alert with the localized text for the claim result.
            var alert = new AlertWindow(string.Empty, Common.LocalizedStringForKey("giftGrabPopup"), AlertWindowStatus.OkTitle, null, null);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
        });

        NotificationCenter.Default.Register("FriendRequestRewardDataReloadNotification", this, delegate (NotificationMessage msg)
        {
            ReloadAllView();
        });

        NotificationCenter.Default.Register("ClaimInviteRewardResult", this, delegate(NotificationMessage msg)
        {
            ReloadAllView();
        });
    }

    /// <summary>
    /// Passed as the OK callback of the bind-success alert, so it runs once the user dismisses that
    /// alert; it matches the LoginSuccess handler apart from restoring touch.
    /// </summary>
    private void UserBindThirdIdConfirmEvent()
    {
        ReloadAllView();

        int bindRewardStatus = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetBindFacebookRewardStatus();
        bool isBind = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.CheckFacebookBindSocial();
        if (isBind)
        {
            if (bindRewardStatus == 0 || bindRewardStatus == 2)
            {
                BindOrInviteFriendNotification();
            }
        }
    }

    private void UserBindThirdIdConfirm()
    {
        var alert = new AlertWindow(string.Empty, Common.LocalizedStringForKey("Bind FaceBook Success"),
            AlertWindowStatus.OkTitle, UserBindThirdIdConfirmEvent);
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
    }

    /// <summary>
    /// ReloadView sets the status, ReloadInvite may then set _needPlay, and PlayShowAllAnimation
    /// acts on it, so the order cannot change.
    /// </summary>
    private void ReloadAllView()
    {
        ReloadView();
        ReloadInvite();
        PlayShowAllAnimation();
    }

    private void ReloadView()
    {
        // Bound with status 0 or 2, or unbound with status 2, shows the invite view. Bound with
        // status 1 shows the bind view with a Claim button. Unbound with any other status shows
        // Connect. Bound with any other status leaves page and _status unchanged.
        int bindRewardStatus = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetBindFacebookRewardStatus();
        bool isBind = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.CheckFacebookBindSocial();
        if (isBind)
        {
            if (bindRewardStatus == 0 || bindRewardStatus == 2)
            {
                _node.m_status.selectedPage = "invite";
                _inviteButton.m_status.selectedPage = "Invite";
                _status = FacebookGiftStatus.Invite;
            }
            else if (bindRewardStatus == 1)
            {
                _node.m_status.selectedPage = "bind";
                _inviteButton.m_status.selectedPage = "Claim";
                _status = FacebookGiftStatus.Bind;
            }
        }
        else
        {
            if (bindRewardStatus == 2)
            {
                _node.m_status.selectedPage = "invite";
                _inviteButton.m_status.selectedPage = "Invite";
                _status = FacebookGiftStatus.Invite;
            }
            else
            {
                _node.m_status.selectedPage = "bind";
                _inviteButton.m_status.selectedPage = "Connect";
                _status = FacebookGiftStatus.Bind;
            }
        }
    }

    public override void CloseBtnEvent()
    {
        base.CloseBtnEvent();
        
        // Clears the scene values that BindOrInviteFriend sends with its invite statistics.
        DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.BindScene = null;
        DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.InviteScene = null;
    }

    private void AppRequestResult(NotificationMessage msg)
    {
        var info = msg.UserInfo;
        // The success alert appears only when the result carries UserInfo, but the button is made
        // touchable again in every case.
        if (info != null)
        {
            var alert = new AlertWindow(string.Empty, Common.LocalizedStringForKey("Invite Friend Success popup"),
            AlertWindowStatus.OkTitle);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
        }
        _node.m_inviteButton.touchable = true;

        ReloadView();
    }

    private void ReloadInvite()
    {
        if (_status != FacebookGiftStatus.Invite)
        {
            return;
        }
        
        if (_needPlay)
        {
            return;
        }

        var data = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.InviteRewardData;

        var countReward = data.CountReward;
        var baseReward = data.GetBaseReward();
        // The energy label shows the count of the first item in the base reward list, and 0 when
        // it is missing.
        var base0Reward = ListConvert.dictionaryValue(DictionaryConvert.listValue(baseReward, "list", null), 0);
        var base0Count = DictionaryConvert.intValue(base0Reward, "count", 0);

        _playCount = 0;
        _localCount = Common.IntegerFromUserDefaults(FacebookInviteCount);
        _invitCurrentCount = data.CurrentCount;
        // If 3 is stored and the server reports 5, the label starts at 3 and the bar at 45, and
        // the animation later runs them to 5 and 75. If the stored count is already at least the
        // server count, or the server count is 0, the server count is shown with no animation.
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

        _node.m_inviteNode.m_invitCountLabel.text = _playCount.toString();
        _node.m_inviteNode.m_energyCountLabel.text = "+" + base0Count;

        int index = 0;
        int countTotal = 0;
        // Only as many entries as there are buttons (four) are shown, taken in the order the count
        // reward collection enumerates them.
        foreach (KeyValuePair<string, object> pair in countReward)
        {
            if (index < _claimedButtonList.Count)
            {
                var dict = ObjectConvert.toDictionary(pair.Value, null);
                var count = DictionaryConvert.intValue(dict, "count", 0);

                var button = _claimedButtonList[index];
                var label = _scaleLabelList[index];
                label.text = count.toString();

                button.Config = dict;
                index++;
                countTotal += count;

                // Before an animation, buttons at or above the start count whose reward is
                // completed or claimed are set to the icon page and made untouchable.
                if (_needPlay && count >= _playCount)
                {
                    var rewardStatus = button.GetRewardStatus();
                    if (rewardStatus == FriendRequestRewardStatus.HasCompleted || rewardStatus == FriendRequestRewardStatus.HasClaimed)
                    {
                        button.m_status.selectedPage = "icon";
                        button.m_claimedButton.touchable = false;
                    }
                }
            }
        }

        var barValue = GetBarValue(_playCount);
        _node.m_inviteNode.m_friendsBar.value = barValue;
    }

    /// <summary>
    /// For example, with the scale of 15, 4 invites give 60 and 7 or more give 100; there is no
    /// lower bound.
    /// </summary>
    private int GetBarValue(int count)
    {
        int barValue = count * _barScale;
        if (barValue > 100)
        {
            barValue = 100;
        }

        return barValue;
    }

    private void ReloadBind()
    {
        if (_status != FacebookGiftStatus.Bind)
        {
            return;
        }

        GList list = _node.m_bindNode.m_bindRewards;
        // Returns the earlier cells to the pool so that reloading does not stack duplicates.
        list.RemoveChildrenToPool();

        var bindRewardID = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetBindFacebookRewardId("bindFacebookReward");
        if (bindRewardID > 0)
        {
            var config = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(bindRewardID);
            var items = DictionaryConvert.listValue(config, "list", null);
            for (int j = 0; j < items.Count; ++j)
            {
                var dict = ListConvert.dictionaryValue(items, j);

                var key = DictionaryConvert.stringValue(dict, "key", null);
                var count = DictionaryConvert.intValue(dict, "count", 0);

                var objectConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
                var url = DictionaryConvert.stringValue(objectConfig, "url", null);
                var fid = DictionaryConvert.stringValue(objectConfig, "fid", null);
                var type = DictionaryConvert.stringValue(objectConfig, "type", null);
                var title = DictionaryConvert.stringValue(objectConfig, "title", null);

                Desc_FacebookGift.UI_FreeGiftCellNode item = list.AddItemFromPool() as Desc_FacebookGift.UI_FreeGiftCellNode;
                item.m_titleLabel.text = Common.LocalizedStringForKey(title);
                item.m_icon.url = url;
                item.m_countLabel.text = "+" + count.toString();

                // Each cell is purple unless the object is the energy resource, which is blue.
                item.m_status.selectedPage = "purple";
                if (type.Equals("resource") && fid.Equals("energy"))
                {
                    item.m_status.selectedPage = "blue";
                }
            }
        }
    }

    private void InviteButtonEvent()
    {
        var bindRewardStatus = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetBindFacebookRewardStatus();
        // Status 1 accepts the bind reward through the web call. The button stays untouchable
        // until a login or reward-accepted notification makes it touchable again.
        if (bindRewardStatus == 1)
        {
            _node.m_inviteButton.touchable = false;
            DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebAcceptBindThirdIdReward();
        }
        else
        {
            BindOrInviteFriend();
        }
    }

    private void BindOrInviteFriend()
    {
        // Only records statistics for the bind or invite click; the actual action happens in
        // BindOrInviteFriendNotification.
        if (_status == FacebookGiftStatus.Bind)
        {
            DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebStatisticAdd("Statistic_ClickFacebookBindButtonCount");
        }
        else
        {
            DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebStatisticAdd("inviteFacebookScene",
                    new Dictionary<string, object>() {
                    { "inviteScene", DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.InviteScene }
            });
            DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebStatisticAdd("Statistic_InviteFriendScene",
                new Dictionary<string, object>() {
                    { "inviteScene", DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.InviteScene }
            });
        }

        BindOrInviteFriendNotification();
    }

    private void BindOrInviteFriendNotification()
    {
        // Opens the invite window only when logged in and bound; otherwise it starts a login, and
        // the LoginSuccess handler comes back here if the account is bound.
        if (FacebookManager.IsLoggedIn && DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.CheckFacebookBindSocial())
        {
            var popup = new FacebookInviteWindow();
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(popup);
        }
        else
        {
            DataHandler<FacebookManager, Dictionary<string, object>>.Instance.Login();
        }
    }
}
