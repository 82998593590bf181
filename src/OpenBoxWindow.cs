/*
 * Plays the opening of either a pet egg or a hero-piece pack, whichever constructor was used; the
 * other data field stays null and every branch tests the egg first. OpenEvent sends the open
 * request, then loops a standby animation whose completion checks fields filled in by
 * notifications. Once a reward has arrived, the open animation plays and, after one second, a
 * result window is shown with this window attached as BoxWindowNode. All sequences are targeted at
 * this window.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using FairyGUI;
using QuavoLin.NotificationCenter;

public class OpenBoxWindow : PopupWindow 
{
	private MonsterEggData _eggData;
	private HeroPiecePackData _heroPiecePackData;

	private Desc_EduHeroMonster.UI_OpenBoxMainNode _mainNode;
	private SkeletonAnimation _boxSa;
	private SkeletonAnimation _openEffectSa;

	/// <summary>
	/// Reward fields stay 0 until the matching notification arrives, and the standby loop treats 0
	/// as no answer yet.
	/// </summary>
	private int _instanceId;
	private int _heroPieceId;
	private int _heroPieceCount;
	private int _unlockHeroId;

	/// <summary>
	/// Guards OpenEvent so the open request is sent only once.
	/// </summary>
	private bool _isOpening;

	public OpenBoxWindow(MonsterEggData eggData):base()
	{
		this._eggData = eggData;
		// Both constructors share DefaultUI, so the package, resource and no-top-bar setting are
		// the same whichever data is passed.
		this.DefaultUI ();
	}

	public OpenBoxWindow(HeroPiecePackData heroPiecePackData):base()
	{
		this._heroPiecePackData = heroPiecePackData;
		this.DefaultUI ();
	}

	public Desc_EduHeroMonster.UI_OpenBoxMainNode MainNode
	{
		get {return this._mainNode;}
	}

	private void DefaultUI()
	{
		this.PackageName = "Desc_EduHeroMonster";
		this.ResourceName = "OpenBoxMainNode";
		this.HadTopUI = false;
	}

	protected override void OnInit () 
	{
		base.OnInit (); 

		this._mainNode = this.contentPane as Desc_EduHeroMonster.UI_OpenBoxMainNode;
		this._mainNode.m_openButton.onClick.Add (OpenEvent);
		this._isOpening = false;

		// The egg takes priority; if neither data is set, no box view or animation is built.
		if (this._eggData != null)
		{
			this.ReloadMonsterEggView ();
		}
		else if (this._heroPiecePackData != null)
		{
			this.ReloadHeroPiecePackView ();
		}

		// The handlers only store reward ids and run independently of the animation, which reads
		// these fields each time a standby cycle finishes.
		NotificationCenter.Default.Register("OpenMonsterEggCompleteNotification", this, (NotificationMessage msg) => {
			this._instanceId = ObjectConvert.toInt(msg.UserInfo);
		});

		NotificationCenter.Default.Register("HeroUnlockNotification", this, (NotificationMessage msg) => {
			this._unlockHeroId = ObjectConvert.toInt(msg.UserInfo);
		});

		NotificationCenter.Default.Register("OpenHeroPiecePackCompleteNotification", this, (NotificationMessage msg) => {
			// The pack result arrives as a dictionary holding heroPieceId and count.
			Dictionary<string, object> dic = ObjectConvert.toDictionary(msg.UserInfo);
			this._heroPieceId = DictionaryConvert.intValue(dic, "heroPieceId");
			this._heroPieceCount = DictionaryConvert.intValue(dic, "count");
		});
	}

	private void ReloadMonsterEggView()
	{
		Dictionary<string, object> dic = ObjectDataHandler.Instance.GetObjectConfig ("monsterEgg" ,ObjectConvert.toString(this._eggData.eggId));

		string title = DictionaryConvert.stringValue(dic, "title");
		this._mainNode.m_titleLabel.text = Common.LocalizedStringForKey (title);

		// Egg id 2 picks the alternate idle animation ui6, and every other id uses ui2, looped on
		// track 0.
		string animationName = "ui2";
		if (this._eggData.eggId == 2) {
			animationName = "ui6";
		}

		string assetName = "eft_ui_112";

		this._boxSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(assetName, 2.0f, this._mainNode.m_boxSaNode);
		this._boxSa.setAnimationForTrack (0, animationName, true);

		// The opening effect is created now but stays hidden until the reveal makes its node
		// visible.
		string effectAssetName = "eft_ui_71";
		this._openEffectSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(effectAssetName, 2.0f, this._mainNode.m_boxEffectSaNode);
		this._mainNode.m_boxEffectSaNode.visible = false;
	}

	/// <summary>
	/// Same layout as the egg view but with a different box asset, chosen by packId instead of
	/// eggId.
	/// </summary>
	private void ReloadHeroPiecePackView()
	{
		Dictionary<string, object> dic = ObjectDataHandler.Instance.GetObjectConfig ("heroPiecePack" ,ObjectConvert.toString(this._heroPiecePackData.packId));

		string title = DictionaryConvert.stringValue(dic, "title");
		this._mainNode.m_titleLabel.text = Common.LocalizedStringForKey (title);

		string animationName = "ui2";
		if (this._heroPiecePackData.packId == 2) {
			animationName = "ui6";
		}

		string assetName = "eft_ui_121";

		this._boxSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(assetName, 2.0f, this._mainNode.m_boxSaNode);
		this._boxSa.setAnimationForTrack (0, animationName, true);

		string effectAssetName = "eft_ui_71";
		this._openEffectSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(effectAssetName, 2.0f, this._mainNode.m_boxEffectSaNode);
		this._mainNode.m_boxEffectSaNode.visible = false;
	}

	protected override void OnShown()
	{
		base.OnShown ();
		// The label pulse starts once the window is shown and keeps looping.
		this.PlayOpenLabelAnimation ();

		Common.Log ("OpenBoxWindow time " + NTPManger.Instance.time);
	}

	private void OpenEvent()
	{
		// The button is disabled and the close button hidden before the guard check, so repeated
		// taps still reach these lines but cannot resend the request.
		this._mainNode.m_openButton.touchable = false;
		this._mainNode.m_closeButton.visible = false;
		this._mainNode.m_openLabel.visible = false;
		if (_isOpening)
			return;

		_isOpening = true;

		Common.Log("开启宝箱~");
		if (this._eggData != null)
		{
			MonsterEggDataHandler.Instance.WebOpenMonsterEgg (this._eggData.eggId);
			// Only the egg path posts the guide-end notification.
			NotificationCenter.Default.Post ("GuideEndOpenBoxGuideNotification", null);
		}
		else if (this._heroPiecePackData != null)
		{
			HeroPiecePackDataHandler.Instance.WebOpenHeroPiecePack(this._heroPiecePackData.packId);
		}

		// Standby starts right after the request, without waiting for its result.
		this.PlayStandbyAnimation ();
	}

	private void PlayStandbyAnimation()
	{
		if (this._eggData != null)
		{
			this.PlayStandbyMonsterEggView();
		}
		else if (this._heroPiecePackData != null)
		{
			this.PlayStandbyHeroPiecePackView();
		}
	}

	/// <summary>
	/// Plays the one-shot standby animation, ui3 or ui7 for egg 2, and waits for its Spine
	/// duration. If no instance id has arrived, it replays through PlayStandbyAnimation; otherwise
	/// it moves to the reveal. This repeats each cycle until the notification sets _instanceId.
	/// </summary>
	private void PlayStandbyMonsterEggView()
	{
		string animationName = "ui3";
		if (this._eggData.eggId == 2) {
			animationName = "ui7";
		}

		Spine.TrackEntry te = _boxSa.setAnimationForTrack(0, animationName, false);
		float dealyTime = te.Animation.Duration;
		Sequence seq = DOTween.Sequence ().SetTarget (this);
		seq.AppendInterval (dealyTime).OnComplete (() => {
			if (this._instanceId == 0)
			{
				PlayStandbyAnimation();
			}
			else
			{
				this.ShowOpenMonster();
			}
		});
	}

	private void PlayStandbyHeroPiecePackView()
	{
		string animationName = "ui3";
		if (this._heroPiecePackData.packId == 2) {
			animationName = "ui7";
		}

		Spine.TrackEntry te = _boxSa.setAnimationForTrack(0, animationName, false);
		float dealyTime = te.Animation.Duration;
		Sequence seq = DOTween.Sequence ().SetTarget (this);
		seq.AppendInterval (dealyTime).OnComplete (() => {
			// Waiting continues only while both id and count are 0, and either one being nonzero
			// ends it. ShowOpenHeroPiece still opens the result window only when both are nonzero.
			if (this._heroPieceId == 0 && this._heroPieceCount == 0)
			{
				PlayStandbyAnimation();
			}
			else
			{
				this.ShowOpenHeroPiece();
			}
		});
	}

	private void PlayOpenLabelAnimation()
	{
		Sequence seq = DOTween.Sequence ().SetTarget (this);
		// Scales the label to 1.2 over 2/3 s and back to 1.0 over 2/3 s; SetLoops(-1) repeats the
		// pair indefinitely, giving a cycle of 4/3 s.
		seq.Append (this._mainNode.m_openLabel.TweenScale(new Vector2(1.2f, 1.2f), 2.0f/3.0f).SetEase(Ease.InOutSine))
			.Append (this._mainNode.m_openLabel.TweenScale(new Vector2(1.0f, 1.0f), 2.0f/3.0f).SetEase(Ease.InOutSine)).SetTarget (this).SetLoops(-1);
	}

	private void PlayOpenBoxAnimation()
	{
		// Fades the title to 0 over 0.1 s as the box opens.
		this._mainNode.m_titleLabel.TweenFade (0, 0.1f);
	}

	private void ShowOpenMonster()
	{
		this.PlayOpenBoxAnimation ();
		// The effect node, hidden since view setup, is shown here so that its ui1 animation plays
		// alongside the box's ui4, or ui8 for egg 2.
		this._mainNode.m_boxEffectSaNode.visible = true;

		string animationName = "ui4";
		if (this._eggData.eggId == 2) {
			animationName = "ui8";
		}

		_boxSa.setAnimationForTrack(0, animationName, false);

		_openEffectSa.setAnimationForTrack(0, "ui1", false);

		Sequence seq = DOTween.Sequence ().SetTarget (this);
		// The result window appears one second after the reveal starts and reads the instance by
		// the id the notification delivered.
		seq.AppendInterval (1.0f).OnComplete (() => {
			if (this._instanceId != 0)
			{
				MonsterInstanceData monsterInstanceData = MonsterDataHandler.Instance.GetMonsterInstanceData(this._instanceId);
				OpenBoxToMonsterWindow window = new OpenBoxToMonsterWindow(monsterInstanceData, PlayAnimationStatus.PlayOpenBox);
				window.BoxWindowNode = this;
				PopupDataHandler.Instance.ShowWindow(window);
			}
		});
	}

	private void ShowOpenHeroPiece()
	{
		Common.Log ("ShowOpenHeroPiece " + this._heroPieceId + " " + this._heroPieceCount);
		this.PlayOpenBoxAnimation ();
		this._mainNode.m_boxEffectSaNode.visible = true;

		string animationName = "ui4";
		if (this._heroPiecePackData.packId == 2) {
			animationName = "ui8";
		}

		_boxSa.setAnimationForTrack(0, animationName, false);

		_openEffectSa.setAnimationForTrack(0, "ui1", false);

		Sequence seq = DOTween.Sequence ().SetTarget (this);
		seq.AppendInterval (1.0f).OnComplete (() => {
			if (this._heroPieceId != 0 && this._heroPieceCount != 0)
			{
				PlayAnimationStatus status = PlayAnimationStatus.Piece;
				// A nonzero unlock id from HeroUnlockNotification switches the result to
				// PieceToHero; otherwise the window shows only the pieces.
				if (this._unlockHeroId != 0)
				{
					status = PlayAnimationStatus.PieceToHero;
				}
				OpenBoxToHeroPieceWindow window = new OpenBoxToHeroPieceWindow(this._heroPieceId, this._heroPieceCount, this._unlockHeroId, status);
				window.BoxWindowNode = this;
				PopupDataHandler.Instance.ShowWindow(window);
			}
		});
	}
}
