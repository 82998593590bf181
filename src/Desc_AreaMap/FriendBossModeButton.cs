/*
 * Drives the area-map mode button for flight-shoot: it picks a status page and plays DOTween and
 * Spine animations, and a click opens FlightShootWindow. Reload sets the bottom background by
 * area, lets ReloadStatus choose Locked or CanOpen, and then assigns AnimationStatus, whose setter
 * starts the matching animation. The cooldown-end animation marks a message as viewed. When its
 * bounce finishes it resets the status to None and calls Reload, which now sees the message viewed
 * and starts the looping CanOpen animation. Every tween targets this button, and
 * stopAllChildActions is called before each new animation.
 */
using DG.Tweening;
using FairyGUI;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;

namespace Desc_AreaMap
{
	public class FriendBossModeButton : UI_FriendBossModeButton
	{
		/// <summary>
		/// Spine effects in the up and down graph slots for the help animation; StopHelpAnimation
		/// clears both.
		/// </summary>
		private SkeletonAnimation _upEftNode;

		private SkeletonAnimation _downEftNode;

		/// <summary>
		/// Set by FriendBossModeNode.ConstructFromResource; Reload dereferences it, so it must be
		/// assigned before Reload runs.
		/// </summary>
		private UI_ModeBottomNode _bottom;

		/// <summary>
		/// Reload and OnUpdating read this field directly, so their checks never trigger an
		/// animation; only the property setter does.
		/// </summary>
		private ModeButtonAnimationStatus _animationStatus;

		public UI_ModeBottomNode Bottom
		{
			get
			{
				return _bottom;
			}
			set
			{
				_bottom = value;
			}
		}

		protected ModeButtonAnimationStatus AnimationStatus
		{
			get
			{
				return _animationStatus;
			}
			// The setter doesn't compare against the old value, so assigning the same status again
			// replays its animation; None only stores the value.
			set
			{
				_animationStatus = value;
				if (_animationStatus == ModeButtonAnimationStatus.CooldownEnd)
				{
					PlayCooldownEnd();
					return;
				}
				if (_animationStatus == ModeButtonAnimationStatus.CanOpen)
				{
					PlayCanOpen();
				}
			}
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			onClick.Add(FriendBossEvent);
			OnUpdating(null);

			ReloadNewView();
		}

		public override void Dispose()
		{
			this.stopAllChildActions(false);
			NotificationCenter.Default.RemoveRegister(this);
			base.Dispose();
		}

		private void ReloadNewView()
		{
		}

		private void FriendBossEvent()
		{
			FlightShootWindow win = new FlightShootWindow();
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(win);
		}

		public void Reload()
		{
			AreaData currentAreaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData();
			// Area ids above 7 clamp to 7, so area 3 loads from Resource_AreaMap3 and area 12 from
			// Resource_AreaMap7; the background updates even while the cooldown animation runs.
			_bottom.m_bottom.url = UIPackage.NormalizeURL(string.Format("ui://Resource_AreaMap{0}/ModeIconBg", Mathf.Min(currentAreaData.AreaId, 7)));
			// While the cooldown animation runs, status and animation are left alone; its
			// completion callback resets the status and calls Reload again.
			if (_animationStatus == ModeButtonAnimationStatus.CooldownEnd)
			{
				return;
			}
			ReloadStatus();
			// Locked keeps the current tweens and effects and starts nothing new.
			if (m_status.selectedPage.Equals("Locked"))
			{
				return;
			}
			// Stops tweens and clears the bottom Spine effect before a new animation is chosen, so
			// looping bounces don't stack.
			this.stopAllChildActions(false);
			_bottom.m_graph.SetNativeObject(null);
			if (m_status.selectedPage.Equals("WaitingOpen"))
			{
				AnimationStatus = ModeButtonAnimationStatus.None;
				return;
			}
			// An unviewed message plays the one-shot cooldown-end sequence, which marks the
			// message viewed, so later reloads go straight to the looping CanOpen animation.
			Dictionary<string, object> messageData = DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.GetMessageData("friendBossAnimation", "cooldownEnd", false);
			if (DictionaryConvert.boolValue<string, object>(messageData, "viewed", false))
			{
				AnimationStatus = ModeButtonAnimationStatus.CanOpen;
				return;
			}
			AnimationStatus = ModeButtonAnimationStatus.CooldownEnd;
		}

		private void ReloadStatus()
		{
			AreaData currentAreaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData();
			UnlockStatus unlockStatus = currentAreaData.HasUnlockMode("flightShoot");
			if (unlockStatus != UnlockStatus.Unlocked)
			{
				m_status.selectedPage = "Locked";
				return;
			}
			m_status.selectedPage = "CanOpen";
		}

		private void ReloadLabel(int remainTime)
		{
			// Negative times clamp to zero before formatting, so -5 shows the same as 0.
			m_timeLabel.text = Common.RemainingTimeFormat(Mathf.Max(0, remainTime), 3);
		}

		private void OnUpdating(object param = null)
		{
			// Same guard as in Reload: the page isn't rewritten while the cooldown sequence is
			// switching pages.
			if (this._animationStatus == ModeButtonAnimationStatus.CooldownEnd)
			{
				return;
			}
			ReloadStatus();
		}

		private void PlayCooldownEnd()
		{
			// WaitingOpen shows for the whole sequence, and the view call stops Reload from
			// replaying it.
			m_status.selectedPage = "WaitingOpen";
			this.stopAllChildActions(false);
			DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.ViewMessage("friendBossAnimation", "cooldownEnd");
			// All six sequences start at once and are staggered only by their intervals; this one
			// turns the icon to 25, -25, 25 and then 0 degrees in steps of about 1/15 s each,
			// about 0.27 s in all.
			Sequence iconShake = DOTween.Sequence().Append(m_timeIcon.TweenRotate(25f, 0.06666667f).setCurveEase(0.25f, 0f, 0.75f, 1f)).Append(m_timeIcon.TweenRotate(-25f, 0.06666667f).setCurveEase(0.25f, 0f, 0.75f, 1f)).Append(m_timeIcon.TweenRotate(25f, 0.06666667f).setCurveEase(0.25f, 0f, 0.75f, 1f)).Append(m_timeIcon.TweenRotate(0f, 0.06666667f).setCurveEase(0.25f, 0f, 0.75f, 1f)).SetTarget(this);
			// From about 0.233 s the icon dips to 0.9 scale, then grows to 2, each over 1/6 s,
			// ending near 0.567 s.
			Sequence iconGrow = DOTween.Sequence().AppendInterval(0.23333333f).Append(m_timeIcon.TweenScale(new Vector2(0.9f, 0.9f), 0.16666667f).setCurveEase(0.385f, 0.6f, 0.75f, 1f)).Append(m_timeIcon.TweenScale(new Vector2(2f, 2f), 0.16666667f).setCurveEase(0.1f, 0.4f, 0.46f, 1f)).SetTarget(this);
			// The callback hides the icon and resets its alpha to 1, so it is opaque when it is
			// shown again.
			Sequence iconFade = DOTween.Sequence().AppendInterval(0.4f).Append(m_timeIcon.TweenFade(0f, 0.16666667f)).AppendCallback(delegate
			{
				m_timeIcon.visible = false;
				m_timeIcon.alpha = 1f;
			}).SetTarget(this);
			// The y bounce goes 10, -26, 0, -9, 0 and ends at 0.233 + 3×0.167 + 2×0.133 ≈ 1.0 s;
			// that is the latest of the six, so its callback closes the cooldown phase.
			Sequence topBounce = DOTween.Sequence().AppendInterval(0.23333333f).Append(m_top.TweenMoveY(10f, 0.16666667f).setCurveEase(0.25f, 0f, 0.75f, 1f)).Append(m_top.TweenMoveY(-26f, 0.16666667f).setCurveEase(0.25f, 0.57f, 0.31f, 1f)).Append(m_top.TweenMoveY(0f, 0.16666667f).setCurveEase(0.54f, 0f, 0.85f, 0.7f)).Append(m_top.TweenMoveY(-9f, 0.13333334f).setCurveEase(0.07f, 0.18f, 0.46f, 1f)).Append(m_top.TweenMoveY(0f, 0.13333334f).setCurveEase(0.44f, 0f, 0.75f, 1f)).AppendCallback(delegate
			{
				// Resetting to None must come first, because Reload returns early while the status
				// is CooldownEnd.
				AnimationStatus = ModeButtonAnimationStatus.None;
				Reload();
			}).SetTarget(this);
			Sequence coverFade = DOTween.Sequence().AppendInterval(0.4f).Append(m_cover.TweenFade(0f, 0.16666667f)).AppendCallback(delegate
			{
				m_cover.visible = false;
				m_cover.alpha = 1f;
			}).SetTarget(this);
			// At about 0.433 s, partway through the cover fade, the label and background switch to
			// the can-open look.
			Sequence labelSwitch = DOTween.Sequence().AppendInterval(0.43333334f).AppendCallback(delegate
			{
				m_timeLabel.text = Common.LocalizedStringForKey("可开启", true);
				m_timeBg.url = UIPackage.NormalizeURL("ui://Resource_AreaMap/ModeStatusCanOpen");
			}).SetTarget(this);
		}

		private void PlayCanOpen()
		{
			this.stopAllChildActions(false);
			// Loops forever: a 1 s float to -10 and back, then the quick cooldown bounce, about
			// 1.77 s per cycle, until stopAllChildActions is called.
			Sequence bounceLoop = DOTween.Sequence().Append(m_top.TweenMoveY(-10f, 0.5f).setCurveEase(0.25f, 0f, 0.75f, 1f)).Append(m_top.TweenMoveY(0f, 0.5f).setCurveEase(0.25f, 0f, 0.75f, 1f)).Append(m_top.TweenMoveY(10f, 0.16666667f).setCurveEase(0.25f, 0f, 0.75f, 1f)).Append(m_top.TweenMoveY(-26f, 0.16666667f).setCurveEase(0.25f, 0.57f, 0.31f, 1f)).Append(m_top.TweenMoveY(0f, 0.16666667f).setCurveEase(0.54f, 0f, 0.85f, 0.7f)).Append(m_top.TweenMoveY(-9f, 0.13333334f).setCurveEase(0.07f, 0.18f, 0.46f, 1f)).Append(m_top.TweenMoveY(0f, 0.13333334f).setCurveEase(0.44f, 0f, 0.75f, 1f)).SetLoops(-1).SetTarget(this);
			if (m_status.selectedPage.Equals("Opened"))
			{
				SkeletonAnimation openedEffect = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_111", 2f, _bottom.m_graph);
				openedEffect.setAnimationForTrack(0, "ui1", true, 0f);
			}
		}

		public void PlayHelpAnimation()
		{
			// Clears first, so repeated calls don't leave old effects attached to the slots.
			StopHelpAnimation();
			_upEftNode = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_128", 2f, m_up);
			_upEftNode.setAnimationForTrack(0, "ui1up", true, 0f);
			_downEftNode = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_128", 2f, m_down);
			_downEftNode.setAnimationForTrack(0, "ui1down", true, 0f);
		}

		public void StopHelpAnimation()
		{
			m_up.SetNativeObject(null);
			_upEftNode = null;
			m_down.SetNativeObject(null);
			_downEftNode = null;
		}

		public void PlayUnlockAnimation()
		{
			this.stopAllChildActions(false);
			// FriendBossModeNode zeroes this button's scale before calling, and this grows it back
			// to 1 over 0.4 s while the top bounces.
			this.TweenScale(new Vector2(1f, 1f), 0.4f).setCurveEase(0.25f, 0f, 0.75f, 1f);

			// Bounces the top on y to 40 and to 20, about 0.73 s in all, then Reload sets the page
			// and starts the matching animation.
			Sequence topBounce = DOTween.Sequence().Append(m_top.TweenMoveY(40f, 0.2f).setCurveEase(0.25f, 0f, 0.75f, 1f)).Append(m_top.TweenMoveY(0f, 0.2f).setCurveEase(0.25f, 0f, 0.75f, 1f)).Append(m_top.TweenMoveY(20f, 0.16666667f).setCurveEase(0.25f, 0f, 0.75f, 1f)).Append(m_top.TweenMoveY(0f, 0.16666667f).setCurveEase(0.25f, 0f, 0.75f, 1f)).OnComplete<Sequence>(new TweenCallback(Reload)).SetTarget(this);
		}
	}
}
