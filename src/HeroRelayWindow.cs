/*
 * Runs a timed relay offer popup for one hero: a countdown bar drains over a configured number of
 * seconds and, when it empties, posts a cancel notification and closes the window. OnInit reads
 * the cost and countdown length from the relay config, builds a paused countdown tween and a
 * looping button pulse, and subscribes to notifications, and OnShown then starts the countdown.
 * Paying with the cost button or watching an ad first rebuilds the countdown in a paused state, so
 * it stands still while the request is pending. Failure or cancellation resumes it through
 * RecoverPlay, and success confirms the relay through ConfirmEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin;
using QuavoLin.NotificationCenter;
using FairyGUI;
using DG.Tweening;
using Desc_HeroRelay;
using Desc_Base;
using MiviZo;

public class HeroRelayWindow : PopupWindow {
    private HeroRelayUISource _uiSource;

    private UI_HeroRelayMainNode _mainNode;
    private UI_HeroRelayNode _node;
    private CostBlueButton _costButton;

    private UI_CountDownBar _timeBar;
    /// <summary>
    /// Countdown tween; CreateAnimation kills and replaces it, so at most one exists at a time, and
    /// each new one starts paused.
    /// </summary>
    private Tween _timeTween;

    private int _heroId;
    /// <summary>
    /// Countdown length in seconds, read from the config key cancelTime with 0 as the default; it
    /// sets both the tween duration and the label.
    /// </summary>
    private float _cancelTime;
    /// <summary>
    /// Marks the current payment as free; it is passed to the relay request, set by SetFreeEvent
    /// and cleared by OnShown.
    /// </summary>
    private bool _hadFree;

    /// <summary>
    /// Endless scale pulse on the cost button; pressing the button holds it.
    /// </summary>
    private Sequence _buttonSequence;

    public UI_HeroRelayMainNode MainNode {
        get { return _mainNode; }
    }

    public HeroRelayWindow(int heroId = 1) {
        _heroId = heroId;

        _uiSource = new HeroRelayUISource();
        AddUISource(_uiSource);

        BackgroundAlpha = 0.6f;

        HadTopUI = false;

        HadGaussianBlur = false;
        PackageName = "Desc_HeroRelay";
        ResourceName = "HeroRelayMainNode";
    }

    public override void Dispose() {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    private void CostButtonTouchBeginEvent() {
        // Freezes the pulse while the button is pressed; CostButtonTouchEndEvent resumes it from
        // the same point.
        if (_buttonSequence != null) {
            _buttonSequence.Pause();
        }
    }

    private void CostButtonTouchEndEvent() {
        if (_buttonSequence != null) {
            _buttonSequence.Play();
        }
    }

    protected override void OnInit() {
        base.OnInit();

        _mainNode = (UI_HeroRelayMainNode)contentPane;

        _node = _mainNode.m_node;

        // Scaled to zero around its centre so DoShowAnimation can grow it to full size.
        _mainNode.SetPivot(0.5f, 0.5f);
        _mainNode.scale = new Vector2(0f, 0f);

        _costButton = _node.m_costButton as CostBlueButton;
        _costButton.onClick.Add(CostEvent);
        _costButton.onTouchBegin.Add(CostButtonTouchBeginEvent);
        _costButton.onTouchEnd.Add(CostButtonTouchEndEvent);

        _timeBar = _node.m_countDownBar;

        _buttonSequence = DOTween.Sequence();
        _buttonSequence.SetTarget(this);
        // Shrinks to 0.9 and back to 1 over a third of a second each; with -1 Yoyo loops the cycle
        // repeats until the tween is killed.
        _buttonSequence.Append(_costButton.TweenScale(new Vector2(0.9f, 0.9f), 0.33333333f).SetEase(Ease.InOutSine));
        _buttonSequence.Append(_costButton.TweenScale(new Vector2(1f, 1f), 0.33333333f).SetEase(Ease.InOutSine));
        _buttonSequence.SetLoops(-1, LoopType.Yoyo);

        // The relay config holds the cost block given to the button and the countdown length.
        Dictionary<string, object> config = DictionaryConvert.dictionaryValue<string, object>(DataHandler<HeroRelayDataHandler, Dictionary<string, object>>.Instance.GetConfig(), "config");

        _costButton.CostConfig = DictionaryConvert.dictionaryValue<string, object>(config, "cost");
        _cancelTime = DictionaryConvert.floatValue(config, "cancelTime", 0f);

        // Must follow the config read, since the tween duration and label text come from
        // _cancelTime.
        CreateAnimation();

        EduHeroData heroData = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroData(_heroId);
        if (heroData != null) {
            // The status controller's page names match the hero rarity strings.
            _node.m_status.selectedPage = heroData.rarity;
        }

        _mainNode.m_node.m_watchAdsButton.onClick.Add(AdsBtnEvent);

        ReloadAds();

        // A payload read as true confirms the relay; any other value resumes the countdown that
        // CostEvent paused.
        NotificationCenter.Default.Register("HeroRelayCostNotification", this, (NotificationMessage msg) => {
            bool yes = ObjectConvert.toBool(msg.UserInfo, false);
            if (yes) {
                ConfirmEvent();
            }
            else {
                RecoverPlay();
            }
        });
        NotificationCenter.Default.Register("FinishWatchingAdsResult", this, (NotificationMessage msg) => {
            FinishWatchingAdsEvent(msg);
        });
        NotificationCenter.Default.Register("PlayAdResult", this, (NotificationMessage msg) => {
            PlayAdResult(msg);
        });
        // Resource, data and ad-request changes only refresh whether the ad option is offered.
        NotificationCenter.Default.Register("ResourcesDataReloadNotification", this, (NotificationMessage msg) => {
            ReloadAds();
        });
        NotificationCenter.Default.Register("ReloadData", this, (NotificationMessage msg) => {
            ReloadAds();
        });
        NotificationCenter.Default.Register("RequestAdResult", this, (NotificationMessage msg) => {
            ReloadAds();
        });
    }

    /// <summary>
    /// Resumes the countdown from where it stopped; it does nothing before OnInit has built the
    /// tween.
    /// </summary>
    private void RecoverPlay() {
        if (_timeTween != null) {
            _timeTween.Play();
        }
    }

    private void CreateAnimation() {
        if (_timeTween != null) {
            // Kills the old countdown without completing it, so a reset never fires CancelEvent.
            _timeTween.Kill(false);
            _timeTween = null;
        }

        // The bar runs from 100 to 0 and is read as a percentage of _cancelTime.
        _timeBar.value = 100f;

        GTextField title = _timeBar.m_titleLabel;
        string titleString = string.Format("{0} {1}", _cancelTime, Common.LocalizedStringForKey("秒", true));
        _timeBar.m_titleLabel.text = titleString;
        title.text = titleString;

        // Moves the bar value to 0 over _cancelTime seconds at constant speed, starts paused, and
        // calls CancelEvent when it finishes.
        _timeTween = DOTween.To(() => {
            return _timeBar.value;
        }, x => {
            _timeBar.value = x;

            // Turns the bar percentage back into whole seconds, rounding up: with _cancelTime 10
            // and x 45 the label shows 5, and it reads 0 only when the bar is empty.
            int count = Mathf.CeilToInt((float)x / 100f * _cancelTime);
            _timeBar.m_titleLabel.text = string.Format("{0} {1}", count, Common.LocalizedStringForKey("秒", true));
        }, 0 , _cancelTime)
            .SetEase(Ease.Linear)
            .SetTarget(this)
            .OnComplete(CancelEvent).Pause();
    }

    protected override void DoShowAnimation() {
        Sequence seq = DOTween.Sequence();
        seq.SetTarget(this);
        // Grows from zero past full size to 1.05 in 0.1 s, settles to 1 in another 0.1 s, then
        // calls OnShown.
        seq.Append(_mainNode.TweenScale(new Vector2(1.05f, 1.05f), 0.1f).SetEase(Ease.OutQuad));
        seq.Append(_mainNode.TweenScale(new Vector2(1f, 1f), 0.1f).SetEase(Ease.OutQuad));
        seq.OnComplete(this.OnShown);
    }

    protected override void OnShown() {
        base.OnShown();

        RecoverPlay();

        // Every showing starts in the paid state and clears any earlier free flag.
        _costButton.m_status.selectedPage = "notFree";
        _hadFree = false;
    }

    /// <summary>
    /// Restarts the countdown in a paused state and switches the button to its free look; the next
    /// CostEvent then skips the resource check.
    /// </summary>
    public void SetFreeEvent() {
        CreateAnimation();

        _costButton.m_status.selectedPage = "free";
        _hadFree = true;
    }

    private void WebCostEvent() {
        BattleDataHandler.Instance.WebHeroRelay(_hadFree);
    }

    private void CostEvent() {
        // Stops the countdown by rebuilding it paused before deciding how to pay.
        CreateAnimation();

        if (_hadFree) {
            WebCostEvent();
        }
        else {
            // When the player cannot afford the cost, an IAP alert gets the count from the first
            // entry of the cost list; accepting it still sends the relay request, and dismissing
            // it resumes the countdown.
            ServerErrorCode errorCode = ObjectDataHandler.Instance.CheckEnough(new List<object>() { _costButton.CostConfig });
            if (errorCode == ServerErrorCode.NoError) {
                WebCostEvent();
            } else {
                Dictionary<string, object> Resource = ListConvert.dictionaryValue<object>(DictionaryConvert.listValue<string, object>(_costButton.CostConfig, "cost", null), 0);
                IAPAlertWindow window = new IAPAlertWindow(DictionaryConvert.intValue<string, object>(Resource, "count", 0),
                () => {
                    WebCostEvent();
                },
                () => {
                    RecoverPlay();
                });
                PopupDataHandler.Instance.ShowWindow(window);
            }
        }
    }

    private void ConfirmEvent() {
        // Stores the hero for the coming battle, ends the relay guide, announces the confirmation
        // and closes the window.
        DataHandler<HeroRelayDataHandler, Dictionary<string, object>>.Instance.BattleRelayHeroId = _heroId;

        NotificationCenter.Default.Post("GuideEndHeroRelayGuideNotification");

        NotificationCenter.Default.Post("HeroRelayConfirmNotification");

        CloseBtnEvent();
    }

    private void CancelEvent() {
        NotificationCenter.Default.Post("HeroRelayCancelNotification");

        CloseBtnEvent();
    }

    /// <summary>
    /// Ads are offered only when the ads system is unlocked, a video ad is available and the
    /// relayAds resource count is above zero.
    /// </summary>
    private bool CanPlayAds() {
        bool systemOn = UnlockSystemDataHandler.Instance.IsSystemUnlocked("ads");
        if (!systemOn) {
            return false;
        }

        if (!SingletonData<AdsManager>.Instance.HasVideoAd) {
            return false;
        }

        ResourceData resourceData = DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.GetResourceData("relayAds");

        return resourceData.Count > 0;
    }

    private void ReloadAds() {
        _mainNode.m_node.m_adsStatus.selectedPage = CanPlayAds() ? "someAds" : "noAds";
    }

    private void AdsBtnEvent() {
        // Pauses the countdown; the ad button stays locked after a started ad until PlayAdResult
        // unlocks it.
        CreateAnimation();

        bool result = SingletonData<AdsManager>.Instance.ShowVideoAd();
        if (result) {
            _mainNode.m_node.m_watchAdsButton.touchable = false;
        }
    }

    private void PlayAdResult(NotificationMessage msg) {
        // Success is reported to ResourceDataHandler, and failure resumes the countdown; in both
        // cases the ad state is refreshed and the button unlocked.
        bool success = ObjectConvert.toBool(msg.UserInfo, false);
        if (success) {
            ResourceDataHandler.Instance.FinishWatchingAds(PlayAdsType.Relay);
        }
        else {
            RecoverPlay();
        }

        ReloadAds();

        _mainNode.m_node.m_watchAdsButton.touchable = true;
    }

    private void FinishWatchingAdsEvent(NotificationMessage msg) {
        WebSocketMessage webMsg = msg.UserInfo as WebSocketMessage;

        // A server error resumes the countdown, and success confirms the relay just as a paid
        // purchase does.
        if (webMsg.ErrorCode != ServerErrorCode.NoError) {
            RecoverPlay();
        }
        else {
            ConfirmEvent();
        }
    }
}
