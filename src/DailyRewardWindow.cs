/*
 * Shows the daily login rewards popup. It has one slot per child of the day list, plus a final
 * slot keyed one past the last day. OnInit reads today's day, the claim status and the per-day
 * config from DailyDataHandler, fills the slots, wires the clicks and puts today's slot in a
 * pulsing wait state while its reward is unclaimed. A claim goes through ShowReward and
 * WebAddReward. The DailyDataGetDailyRewardNotification handler then runs SetReward, whose
 * animation ends in PopupHeroUnlockWindow.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using QuavoLin.NotificationCenter;

public class DailyRewardWindow : PopupWindow
{
	private DailyRewardUISource _dailyRewardUI;
	private DailyReward.UI_DailyRewardNode _mainNode;
	private int _rewardId;
	private bool _rewardHero;
    /// <summary>
    /// Day slots in list order; index i shows day i + 1, and the final reward counts as day
    /// _dailys.Length + 1.
    /// </summary>
    private FairyGUI.GObject[] _dailys;
    /// <summary>
    /// True while today's reward is unclaimed; it picks the button title and whether today's click
    /// opens the claim path.
    /// </summary>
    private bool _unClaim;
	/// <summary>
	/// One-based day number; a value of _dailys.Length + 1 means today's reward is the final slot.
	/// </summary>
	private int _today;
	/// <summary>
	/// Per-day config keyed by the day number as a string, each entry holding a rewardId.
	/// </summary>
	private Dictionary<string, object> _rewardDict;
	private Dictionary<string, object> _heroReward;
	/// <summary>
	/// Hero id from the last HeroUnlockNotification; PopupHeroUnlockWindow compares it with today's
	/// reward and clears it to 0 after use.
	/// </summary>
	private int _heroId;

	public DailyRewardWindow() : base()
	{
		_dailyRewardUI = new DailyRewardUISource();
		AddUISource(this._dailyRewardUI);

        this.HadGaussianBlur = true;
		this.HadTopUI = false;
        this.PackageName = "DailyReward";
        this.ResourceName = "DailyRewardNode";
	}

	protected override void OnInit()
    {
		base.OnInit();

        // The pivot sits at the centre and the scale starts at 0, so DoShowAnimation grows the
        // panel from its middle.
        _mainNode = this.contentPane as DailyReward.UI_DailyRewardNode;
        _mainNode.SetPivot(0.5f, 0.5f);
        _mainNode.SetScale(0, 0);

        _unClaim = !DataHandler<DailyDataHandler, Dictionary<string, object>>.Instance.rewardStatus;
		_today = DataHandler<DailyDataHandler, Dictionary<string, object>>.Instance.today;
		_rewardDict = DataHandler<DailyDataHandler, Dictionary<string, object>>.Instance.ConfigsData;
        // The slots must be collected before InitGifts and InitGiftEvent, which both index into
        // them.
        _dailys = _mainNode.m_dayRewardList.GetChildren();

        InitGifts();
        InitGiftEvent();

		NotificationCenter.Default.Register("DailyDataGetDailyRewardNotification", this, delegate(NotificationMessage msg){
			SetReward();
		});

		NotificationCenter.Default.Register("HeroUnlockNotification", this, delegate(NotificationMessage msg){
			this._heroId = ObjectConvert.toInt(msg.UserInfo, 0);
		});
	}

	/// <summary>
	/// Fills each regular slot through UpdateInfo, then sets the final slot's hero image from the
	/// reward under key _dailys.Length + 1; with seven slots that key is "8".
	/// </summary>
	private void InitGifts()
    {
        for (int i = 0; i < _dailys.Length; i++)
        {
            UpdateInfo(i + 1);
        }

		string index = ObjectConvert.toString((_dailys.Length + 1), null);
		int finalRewardId = DictionaryConvert.intValue(DictionaryConvert.dictionaryValue(_rewardDict, index, null), "rewardId");
		Dictionary<string, object> heroInfo = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardHeroPice(finalRewardId);
		_mainNode.m_finalReward.m_heroImage.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("HeroBigIdeIcon{0}.png", DictionaryConvert.intValue(heroInfo, "fid")));
    }

	private void InitGiftEvent()
    {
        for (int i = 0; i < _dailys.Length; i++)
        {
            // Days after today show as not yet available; with _today 3 and seven slots, indices 3
            // to 6 (days 4 to 7) get notReward.
            if (i > _today - 1)
            {
                DailyReward.UI_DayReward node = _dailys[i] as DailyReward.UI_DayReward;
                node.m_status.selectedPage = "notReward";
            }

            // A C# for loop shares one i across iterations, so day is copied here; capturing i
            // itself would give every handler the final value.
            int day = i + 1;
            _dailys[i].onClick.Add(delegate()
            {
                ShowReward(day);
            });
        }

        _mainNode.m_finalReward.onClick.Add(delegate()
        {
            ShowReward(_dailys.Length + 1);
        });

        // While unclaimed the button starts today's claim; once claimed it only closes the window.
        _mainNode.m_dailyButton.onClick.Add(delegate()
        {
            if(_unClaim){
				ShowReward(_today);
                return;
            }

            this.CloseBtnEvent();
        });

        SetDailyButton();

        // Only an unclaimed today pulses: on the final slot when today is past the last regular
        // day, otherwise on slot _today - 1.
        if (_unClaim)
        {
            if (_today == _dailys.Length + 1)
            {
                _mainNode.m_finalReward.m_status.selectedPage = "wait";
                SetWaitAnimation(_mainNode.m_finalReward.m_waitBorder);
            }
            else
            {
				DailyReward.UI_DayReward node = _dailys[_today - 1] as DailyReward.UI_DayReward;
                node.m_status.selectedPage = "wait";
				SetWaitAnimation(node.m_waitRewardBorder);
            }
        }
    }

    private void SetDailyButton(){
		_mainNode.m_dailyButton.title = Common.LocalizedStringForKey(_unClaim ? "GRAB" : "SURE", true);
    }

    /// <summary>
    /// Renders one regular slot from only the first entry of its reward list, choosing among three
    /// page layouts by object type or key.
    /// </summary>
    private void UpdateInfo(int day)
    {
        DailyReward.UI_DayReward node = _dailys[day - 1] as DailyReward.UI_DayReward;

        node.m_dayText.text = Common.LocalizedStringForKey(string.Format("DAY {0}", day), true);

		Dictionary<string, object> dayInfo = DictionaryConvert.dictionaryValue(this._rewardDict, day.ToString(), null);
		int rewardId = DictionaryConvert.intValue(dayInfo, "rewardId");
		Dictionary<string, object> reward = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
		Dictionary<string, object> rewardDict = ListConvert.dictionaryValue(DictionaryConvert.listValue(reward, "list"), 0);
		string key = DictionaryConvert.stringValue(rewardDict, "key");
		Dictionary<string, object> objectConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
        string type = DictionaryConvert.stringValue(objectConfig, "type");

		Common.Log("rewardDict " + JsonParse.SerializeObject(rewardDict));

        if (type == "heroPiece")
        {
            node.m_rewardType.selectedPage = "heroPiece";
			Dictionary<string, object> heroInfo = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardHeroPice(rewardId);
			node.m_heroImage.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("HeroBigIdeIcon{0}.png", DictionaryConvert.intValue(heroInfo, "fid")));
        }
        else if (key == "itemGoldBuff")
        {
			// A gold buff shows its total time: the item's EffectiveTime times the count, e.g. 600
			// times 3 passes 1800 to RemainingTimeText.
			int itemId = DictionaryConvert.intValue(objectConfig, "fid");
			int buffCount = DictionaryConvert.intValue(rewardDict, "count");
			ItemData item = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData((ItemId)itemId);

            node.m_rewardType.selectedPage = key;
            node.m_buffTime.text = Common.RemainingTimeText(item.EffectiveTime * buffCount, 3);
        }
        else
        {
            // Any other reward falls back to the monsterEgg page, with a +count label and the
            // object's icon url.
            node.m_rewardType.selectedPage = "monsterEgg";
            node.m_rewardCount.text = "+" + DictionaryConvert.stringValue(rewardDict, "count");
			node.m_packImage.url = DictionaryConvert.stringValue(objectConfig, "url");
        }
    }

	/// <summary>
	/// Opens the popup for a clicked day. Only today's slot, and only while unclaimed, can claim,
	/// through a GRAB button. Other days, or today after claiming, only preview: a hero piece opens
	/// that hero's info window, and anything else opens a RewardWindow with a SURE button.
	/// </summary>
	private void ShowReward(int day)
    {
		Dictionary<string, object> dayInfo = DictionaryConvert.dictionaryValue(this._rewardDict, day.ToString(), null);
		int rewardId = DictionaryConvert.intValue(dayInfo, "rewardId");
		Dictionary<string, object> rewardInfo = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
		List<object> rewards = DictionaryConvert.listValue(rewardInfo, "list");

		Dictionary<string, object> reward = new Dictionary<string, object>();
		string content = Common.LocalizedStringForKey("CONGRATULATIONS!", true);
        reward.Add("title", content);
		reward.Add("rewards", rewards);

		bool canClaim = day == _today && _unClaim;

		if (canClaim)
		{
			RewardWindow rw = new RewardWindow(new List<object>() { reward }, false);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(rw);

            rw.MainNode.m_node.m_okButton.title = Common.LocalizedStringForKey("GRAB", true);
			// The claim request is sent only when the player presses GRAB, not when the window
			// opens.
			rw.MainNode.m_node.m_okButton.onClick.Add(delegate() {
				DataHandler<DailyDataHandler, Dictionary<string, object>>.Instance.WebAddReward();
			});
		}
		else
		{
			Dictionary<string, object> rewardDict = ListConvert.dictionaryValue(rewards, 0);
			string key = DictionaryConvert.stringValue(rewardDict, "key");
			Dictionary<string, object> objectInfo = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectConfig(key);
			string type = DictionaryConvert.stringValue(objectInfo, "type");

            if (type == "heroPiece")
            {
				Dictionary<string, object> heroInfo = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardHeroPice(rewardId);
				int pieceId = DictionaryConvert.intValue(heroInfo, "fid");
				// The piece is resolved to its hero through relateId, so the info window shows the
				// whole hero.
				HeroPieceData heroPiece = DataHandler<HeroPieceDataHandler, Dictionary<string, object>>.Instance.GetHeroPieceData(pieceId);
				EduHeroData hero = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroData(heroPiece.relateId);
                InfoViewMainWindow window = new InfoViewMainWindow(hero, string.Empty);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
            }
            else
            {
                RewardWindow rw = new RewardWindow(new List<object>() { reward }, false);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(rw);

                rw.MainNode.m_node.m_okButton.title = Common.LocalizedStringForKey("SURE", true);
            }
        }
    }

    /// <summary>
    /// Runs on the claim notification. It marks today's regular slot as rewarded, or the final slot
    /// when _today equals _dailys.Length + 1, and plays the stamp animation.
    /// </summary>
    private void SetReward()
    {
        if (_today != _dailys.Length + 1)
        {
            DailyReward.UI_DayReward node = _dailys[_today - 1] as DailyReward.UI_DayReward;
            node.m_status.selectedPage = "rewarded";
            SetRewardAnimation(node.m_rewardMask.m_maskHook);
        }
        else
        {
            _mainNode.m_finalReward.m_status.selectedPage = "rewarded";
            SetRewardAnimation(_mainNode.m_finalReward.m_maskIcon);
        }

        // Re-read from the handler rather than set to false, so the button title follows the
        // status the handler now holds.
        _unClaim = !DataHandler<DailyDataHandler, Dictionary<string, object>>.Instance.rewardStatus;

		SetDailyButton();
    }

	/// <summary>
	/// Shows the hero-piece window only if today's reward has a hero piece, that hero is unlocked
	/// and the last HeroUnlockNotification named the same hero. Resetting _heroId keeps the window
	/// from showing twice.
	/// </summary>
	private void PopupHeroUnlockWindow(){
		int rewardId = DictionaryConvert.intValue(DictionaryConvert.dictionaryValue(_rewardDict, this._today.ToString(), null), "rewardId");
		Dictionary<string, object> heroInfo = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardHeroPice(rewardId);
		if(heroInfo.Count > 0)
		{
			int fid = DictionaryConvert.intValue(heroInfo, "fid");
			int count = DictionaryConvert.intValue(heroInfo, "count");

			if(DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroData(fid).isUnlock && this._heroId == fid)
			{
				OpenBoxToHeroPieceWindow w = new OpenBoxToHeroPieceWindow(fid, count, fid, PlayAnimationStatus.RewardToPieceHero);
				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(w);
				this._heroId = 0;
			}
		}
	}

	/// <summary>
	/// Pops the panel from scale 0 to 1.05 over 0.1 s, settles it to 1 over another 0.1 s, then
	/// calls OnShown.
	/// </summary>
	protected override void DoShowAnimation()
    {
        this._mainNode.scale = new Vector2(0, 0);
        Sequence sequence = DOTween.Sequence();
        sequence.SetTarget(this);
		sequence.Append(this._mainNode.TweenScale(new Vector2(1.05f, 1.05f), 0.1f).SetEase(Ease.OutBack))
                    .Append(this._mainNode.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.OutBack))
                    .OnComplete(this.OnShown);
    }

    /// <summary>
    /// Scales the stamp to 2x over 0.3 s, then to 0.9 and back to 1 in 1/15 s each, about 0.43 s in
    /// all, then calls PopupHeroUnlockWindow.
    /// </summary>
    private void SetRewardAnimation(GObject reward)
    {
        Sequence sequence = DOTween.Sequence();
		sequence.SetTarget(this);
        sequence.Append(reward.TweenScale(new Vector2(2f, 2f), 0.3f)).SetEase(Ease.InOutSine)
                    .Append(reward.TweenScale(new Vector2(0.9f, 0.9f), 1f / 15f)).SetEase(Ease.InOutSine)
                    .Append(reward.TweenScale(new Vector2(1, 1), 1f / 15f)).SetEase(Ease.InOutSine)
					.OnComplete(this.PopupHeroUnlockWindow);
    }

    /// <summary>
    /// Pulses between scale 1.05 and 1, taking 1/3 s each way, with -1 loops in yoyo mode so it
    /// never stops.
    /// </summary>
    private void SetWaitAnimation(GObject wait)
    {
        Sequence sequence = DOTween.Sequence();
		sequence.SetTarget(this);
        sequence.Append(wait.TweenScale(new Vector2(1.05f, 1.05f), 1f / 3f).SetEase(Ease.InOutSine))
                    .Append(wait.TweenScale(new Vector2(1, 1), 1f / 3f).SetEase(Ease.InOutSine))
                    .SetLoops(-1, LoopType.Yoyo);
    }

	/// <summary>
	/// Removes all notification handlers registered for this window before the package is unloaded,
	/// so none runs against a disposed window.
	/// </summary>
	public override void Dispose()
	{
		NotificationCenter.Default.RemoveRegister(this);
		_dailyRewardUI.RemovePackage();
		base.Dispose();
	}
}
