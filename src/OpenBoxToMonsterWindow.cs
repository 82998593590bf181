/*
 * A popup that shows a monster taken from a box, with its localized name, level, big icon, star
 * effect and grade effect. The constructor fixes a PlayAnimationStatus. In OnInit, the PlayOpenBox
 * and PlayGet modes hide the effects, lock the OK button and clear the background, while None
 * shows the finished state at once. OnShown then starts the matching intro. Both intros lead into
 * PlayBackground and PlayAll, and PlayAll finally unlocks the button and posts the guide
 * notification. Each DOTween sequence is tagged with this window through SetTarget.
 */
using UnityEngine;
using QuavoLin;
using QuavoLin.NotificationCenter;
using DG.Tweening;
using FairyGUI;
using Spine.Unity;

public class OpenBoxToMonsterWindow : PopupWindow
{
	Desc_Common.UI_OpenBoxToMonsterMainNode _mainNode;
	MonsterInstanceData _monsterData;
	PlayAnimationStatus _playAnimation;
	SkeletonAnimation _iconEffectSa;
	SkeletonAnimation _starSa;
	/// <summary>
	/// Icon position read in OnInit before the PlayGet branch moves the icon, so the PlayGet bounce
	/// can return to it.
	/// </summary>
	Vector2 _originalPoint;
	/// <summary>
	/// Closed once the background fade of the PlayOpenBox path ends, then set to null so that close
	/// happens only once.
	/// </summary>
	public OpenBoxWindow BoxWindowNode = null;

	/// <summary>
	/// With the default None, the window opens already in its final state, with no intro.
	/// </summary>
	public OpenBoxToMonsterWindow(MonsterInstanceData monsterData, PlayAnimationStatus playAnimation = PlayAnimationStatus.None)
	{
		_playAnimation = playAnimation;
		_monsterData = monsterData;
		PackageName = "Desc_Common";
		ResourceName = "OpenBoxToMonsterMainNode";
		HadTopUI = false;
	}

	public Desc_Common.UI_OpenBoxToMonsterMainNode MainNode{get { return _mainNode; }}
	public MonsterInstanceData MonsterData { get { return _monsterData; } }
	public PlayAnimationStatus PlayAnimation { get { return _playAnimation; } }

	protected override void OnInit()
	{
		base.OnInit();
		_mainNode = base.contentPane as Desc_Common.UI_OpenBoxToMonsterMainNode;
		_mainNode.m_okButton.onClick.Add(CloseEvent);
		// Stays locked until the None branch or the end of PlayAll's button pulse enables it.
		_mainNode.m_okButton.touchable = false;
		_originalPoint = _mainNode.m_icon.xy;

		_mainNode.m_titleLabel.text = Common.LocalizedStringForKey(_monsterData.monsterData.config.stringValue("name"));
		string valueString = Common.LocalizedStringForKey("Lv.{0}");
		// The localized pattern takes the level, so level 7 gives "Lv.7" when the lookup returns
		// the pattern unchanged.
		valueString = string.Format(valueString, _monsterData.level);
		_mainNode.m_levelLabel.text = valueString;
		// The icon file is chosen by skin, so skinId 12 resolves "MonsterBigIcon12.png" to its
		// full path.
		_mainNode.m_icon.url =SingletonData<FileUtils>.Instance.GetFullPath(string.Format("MonsterBigIcon{0}.png", _monsterData.monsterData.skinId));

		string effectName = "eft_ui_159";
		_iconEffectSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(effectName, 2f, _mainNode.m_iconSaNode);

		string effectName2 = "eft_ui_155";
		_starSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(effectName2, 2f, _mainNode.m_starSaNode);
		// Grade 3 sets "ui3_2", played once; PlayAll later replaces it with "ui3_1".
		string animationStarName = string.Format("ui{0}_2", _monsterData.grade);
		_starSa.setAnimationForTrack(0, animationStarName, false);

		// Both animated modes start hidden and locked, and differ only in where the icon starts.
		if (_playAnimation == PlayAnimationStatus.PlayOpenBox)
		{
			_mainNode.m_status.selectedPage = "playAnimation";
			_mainNode.m_iconSaNode.visible = false;
			_mainNode.m_starSaNode.visible = false;
			_mainNode.m_okButton.touchable = false;
			BackgroundNode.m_background.alpha = 0;
		}
		else if(_playAnimation == PlayAnimationStatus.PlayGet)
		{
			//调整tween位置
			_mainNode.m_icon.xy = new Vector2(_mainNode.actualWidth/2,_mainNode.actualHeight/2);
			_mainNode.m_status.selectedPage = "playAnimation";
			_mainNode.m_iconSaNode.visible = false;
			_mainNode.m_starSaNode.visible = false;
			_mainNode.m_okButton.touchable = false;
			BackgroundNode.m_background.alpha = 0;
		}
		else
		{
			_mainNode.m_status.selectedPage = "notPlayAnimation";
			// With no intro, the grade effect is started directly.
			PlaySaNodeDown();
			_mainNode.m_okButton.touchable = true;
		}
	}

	/// <summary>
	/// Maps grade to an effect set: grade 2 or lower hides the node, 3 uses "A", 4 uses "S", and 5
	/// or higher uses "SS". It plays "&lt;set&gt;-1" once and then loops "&lt;set&gt;-2". For
	/// example, grade 4 plays "S-1" and then loops "S-2".
	/// </summary>
	void PlaySaNodeDown()
	{
		if (_monsterData.grade <= 2)
		{
			_mainNode.m_iconSaNode.visible = false;
		}
		else
		{
			_mainNode.m_iconSaNode.visible = true;
			string grade = "A";
			if(_monsterData.grade == 4)
			{
				grade = "S";
			}
			else if (_monsterData.grade > 4)
			{
				grade = "SS";
			}
			string animationName1 = string.Format("{0}-1",grade);
			string animationName2 = string.Format("{0}-2",grade);

			_iconEffectSa.clearTracks();
			var entry = _iconEffectSa.setAnimationForTrack(0, animationName1, false);
			// The wait equals the intro clip's length, so the looping clip starts right as the
			// intro ends.
			float animationDuration = entry.Animation.Duration;
			var sequnceSa = DOTween.Sequence();
			sequnceSa.SetTarget(this);
			sequnceSa.AppendInterval(animationDuration)
				.OnComplete(() =>
				            {
					_iconEffectSa.clearTracks();
					_iconEffectSa.setAnimationForTrack(0, animationName2, true);
				});

		}
	}

	/// <summary>
	/// Restores the background alpha that OnInit set to zero for PlayOpenBox.
	/// </summary>
	void CloseEvent()
	{
		CloseBtnEvent();
		if(_playAnimation == PlayAnimationStatus.PlayOpenBox)
		{
			BackgroundNode.m_background.alpha = BackgroundAlpha;
		}
	}

	#region
	protected override void OnShown()
	{
		base.OnShown();
		if (_playAnimation == PlayAnimationStatus.PlayOpenBox)
		{
			PlayShowMonsterAnimation();
		}
		else if(_playAnimation == PlayAnimationStatus.PlayGet)
		{
			PlayShowGetMonsterAnimation();
		}
		else
		{
			// No intro runs in this mode, so the guide is notified at once instead of after
			// PlayAll.
			NotificationCenter.Default.Post("GuideStepInWaitOpenMonsterAnimationNotification");
		}
	}

	/// <summary>
	/// Runs after PlayAll unlocks the OK button and sends the same notification that None sends
	/// from OnShown.
	/// </summary>
	void PlayContinueLabelAnimation()
	{
		NotificationCenter.Default.Post("GuideStepInWaitOpenMonsterAnimationNotification");
	}

	/// <summary>
	/// The icon rises 228 units in 0.1 s and drops back in 0.1 s, so y 500 goes to 272 and back to
	/// 500. Background and PlayAll start right away without waiting for it.
	/// </summary>
	void PlayShowMonsterAnimation()
	{
		var originalPoint = _mainNode.m_icon.xy;
		var sequenceIcon = DOTween.Sequence();
		sequenceIcon.SetTarget(this);
		sequenceIcon.Append(_mainNode.m_icon.TweenMoveY(originalPoint.y -228f, 0.1f).setCurveEase(0.061f, 0.11f, 0.33f, 1f))
			.Append(_mainNode.m_icon.TweenMoveY(originalPoint.y, 0.1f).setCurveEase(0.45f, 0f, 0.88f, 0.82f));
		// A standalone tween running in parallel with the jump, not part of the sequence.
		_mainNode.m_icon.TweenScale(new Vector2(1,1), 0.2f).setCurveEase(0.061f, 0.11f, 0.33f, 1f);

		PlayBackground();
		PlayAll();
	}

	/// <summary>
	/// Times are thirtieths of a second. The scale sequence (5/30 shrink, 13/30 hold, 5/30 grow)
	/// calls PlayAll after 23/30 s. The move sequence, with y 400, goes 298, 438, 406, 400 over
	/// 15/30 s and then calls PlayBackground after another 3/30.
	/// </summary>
	void PlayShowGetMonsterAnimation()
	{
		var moveY1 = _originalPoint.y -102;
		var moveY2 = _originalPoint.y+38;
		var moveY3 = _originalPoint.y+6;
		var sequenceIcon = DOTween.Sequence();
		sequenceIcon.SetTarget(this);
		sequenceIcon.Append(_mainNode.m_icon.TweenScale(new Vector2(0.5f,0.5f), 5f/30).SetEase(Ease.Linear))
			.AppendInterval(13f/30)
			.Append(_mainNode.m_icon.TweenScale(new Vector2(1f,1f), 5f/30).SetEase(Ease.Linear)).OnComplete(PlayAll);

		var sequence1 =DOTween.Sequence();
		sequence1.SetTarget(this);
		sequence1.Append(_mainNode.m_icon.TweenMoveY(moveY1,4f/30).setCurveEase(0.076f,0.45f,0.476f,1f))
			.Append(_mainNode.m_icon.TweenMoveY(moveY2,3f/30).setCurveEase(0.469f,0,0.7769f,0.41f))
			.Append(_mainNode.m_icon.TweenMoveY(moveY3,4f/30).setCurveEase(0.238f,0,0.753f,1f))
			.Append(_mainNode.m_icon.TweenMoveY(_originalPoint.y,4f/30).setCurveEase(0.238f,0,0.753f,1f))
			.AppendInterval(3f/30).AppendCallback(PlayBackground);

	}

	/// <summary>
	/// PlayOpenBox waits 10/30 s, fades background1 in over 0.1 s and then closes the box window.
	/// PlayGet fades it at once, and None does nothing here.
	/// </summary>
	void PlayBackground()
	{
		if(_playAnimation == PlayAnimationStatus.PlayOpenBox)
		{
			var sequneceBackground = DOTween.Sequence();
			sequneceBackground.SetTarget(this);
			sequneceBackground.AppendInterval(10f/30);
			sequneceBackground.Append(_mainNode.m_background1.TweenFade(1f, 0.1f).OnComplete(()=>{
				if(BoxWindowNode != null)
				{
					BoxWindowNode.CloseBtnEvent();
					BoxWindowNode = null;
				}
			}));
		}
		else if(_playAnimation == PlayAnimationStatus.PlayGet)
		{
			_mainNode.m_background1.TweenFade(1f, 0.1f);
		}
	}

	/// <summary>
	/// The get and title labels pulse together for 0.2 s, and the level pulse starts 5/30 s later.
	/// The button pulse starts at 11/30 s, so the button unlocks about 0.57 s in.
	/// </summary>
	void PlayAll()
	{
		PlaySaNodeDown();
		var sequneceGet = DOTween.Sequence();
		sequneceGet.SetTarget(this);
		sequneceGet.Append(_mainNode.m_getLabel.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
			.Append(_mainNode.m_getLabel.TweenScale(new Vector2(1f, 1f), 0.1f).SetEase(Ease.InOutSine));
		var sequneceTitle = DOTween.Sequence();
		sequneceTitle.SetTarget(this);
		sequneceTitle.Append(_mainNode.m_titleLabel.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
			.Append(_mainNode.m_titleLabel.TweenScale(new Vector2(1f, 1f), 0.1f).SetEase(Ease.InOutSine));

		var sequneceLevel = DOTween.Sequence();
		sequneceLevel.SetTarget(this);
		sequneceLevel.AppendInterval(5f/30).Append(_mainNode.m_levelLabel.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
			.Append(_mainNode.m_levelLabel.TweenScale(new Vector2(1f, 1f), 0.1f).SetEase(Ease.InOutSine));
		var sequneceButton = DOTween.Sequence();
		sequneceButton.SetTarget(this);
		sequneceButton.AppendInterval(11f/30).Append(_mainNode.m_okButton.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
			.Append(_mainNode.m_okButton.TweenScale(new Vector2(1f, 1f), 0.1f).SetEase(Ease.InOutSine)).OnComplete(()=>{
				_mainNode.m_okButton.touchable = true;
				PlayContinueLabelAnimation();
			});
		//播放特效
		_starSa.clearTracks();
		_mainNode.m_starSaNode.visible = true;
		string animationStarName = string.Format("ui{0}_1", _monsterData.grade);
		_starSa.setAnimationForTrack(0, animationStarName, false);
	}
	#endregion
}
