/*
 * Runs a timed, full-screen ship evolution sequence built from layered Spine effects, then shows a
 * result screen with a confirm button and a share button. PlayAnimation schedules every layer on
 * one DOTween timeline. _shipSa holds the ship skeleton, which is swapped once, from the ship
 * before evolving to the evolved ship. Status gates input: the buttons stay untouchable until it
 * becomes Input, and both click handlers ignore clicks in any other state. Confirming plays the
 * exit animation and finally raises OnCompleted.
 */
using Spine.Unity;
using QuavoLin.NotificationCenter;
using System.Collections.Generic;
using Desc_Base;
using DG.Tweening;
using Spine;
using FairyGUI;
using UnityEngine;

namespace Desc_SpaceShip
{
	public class SpaceShipEvolveNode : UI_SpaceShipEvolveNode
	{
		/// <summary>
		/// Current phase; it is written through Status so that entering Input also enables the
		/// buttons.
		/// </summary>
		private SpaceShipEvolveAnimeStatus _status;
		private SkeletonAnimation _backgroundSa;
		private SkeletonAnimation _foregroundSa;
		private SkeletonAnimation _foregroundEffect;
		private SkeletonAnimation _shipSa;
		public const string SpaceShipEvolveFirstShared = "SpaceShipEvolveFirstShared";
		private bool _isFirstShared;
		/// <summary>
		/// Seconds to wait after the title appears before the share window opens on its own; it is
		/// used only when _isFirstShared is false.
		/// </summary>
		private float _waitShowShareTime = 2f;

		public event OnEvolveCompleted OnCompleted;

		private SpaceShipEvolveAnimeStatus Status
		{
			get
			{
				return _status;
			}
			set
			{
				// Only Input turns touch on, and nothing turns it off again, so in Over the
				// buttons stay touchable and the handlers reject clicks by status instead.
				_status = value;
				if (_status == SpaceShipEvolveAnimeStatus.Input)
				{
					m_sureButton.touchable = true;
					m_facebookShareButton.touchable = true;
				}
			}
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			// The title and both buttons start at zero scale, and PlayLabelAnimation pops them in
			// later.
			m_titleLabel.SetScale(0, 0);
			m_sureButton.SetScale(0, 0);
			m_facebookShareButton.SetScale(0, 0);
			// While this is true, CheckCanTouch goes straight to Input instead of opening the
			// share window automatically.
			_isFirstShared = true;

			Common.SetBoolToUserDefaults(true, SpaceShipEvolveFirstShared);

			m_sureButton.onClick.Add(new EventCallback0(TouchEvent));
			m_sureButton.touchable = false;

			m_facebookShareButton.onClick.Add(new EventCallback0(FacebookShareEvent));
			m_facebookShareButton.touchable = false;
		}

		public void PlayAnimation()
		{
			// Cue times counted from this call: background and ship at 0.5 s (a 0.1 s fade to
			// opaque plus a 0.4 s hold), foreground at about 2.17 s, foreground effect at about
			// 5.37 s, ship effect at 7.8 s and the result screen at about 11.67 s.
			DOTween.Sequence()
				.Append(m_cover.TweenFade(1, 0.1f)).AppendInterval(0.4f).AppendCallback(new TweenCallback(PlayBackground))
				.Append(m_cover.TweenFade(0, 1f / 3))
				.AppendInterval(4f / 3).AppendCallback(new TweenCallback(PlayForeground))
				.AppendInterval(3.2f).AppendCallback(new TweenCallback(PlayForegroundEffect))
				.AppendInterval(2.4333334f) .AppendCallback(new TweenCallback(PlayShipEffect))
				.AppendInterval(3.8666666f).AppendCallback(new TweenCallback(PlayShowAnimation))
				.SetTarget(this);

			// Set right after scheduling, so clicks are refused for the whole timeline.
			Status = SpaceShipEvolveAnimeStatus.Anime;
		}

        public override void Dispose()
        {
            // Every sequence here targets this node or its title label, so they are stopped before
            // disposal to keep queued callbacks from reaching released skeletons.
            FairyGUIAction.stopAllChildActions(this);
            base.Dispose();
        }

        private  void PlayBackground()
		{
			_backgroundSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_142", 2f, m_backgroundSaNode.m_saNode);
			float scale = GlobalController.Instance.FullScreenSaScale;
			// Only a non-unit scale needs recentering. For example, a root width of 1080 and a
			// scaled width of 1296 give x = (1080 - 1296) / 2 = -108.
			if (scale != 1.0f) {
                m_backgroundSaNode.scale = new Vector2(scale, scale);
                m_backgroundSaNode.x = (GRoot.inst.width - m_backgroundSaNode.actualWidth) / 2.0f;
				m_backgroundSaNode.y = (GRoot.inst.height - m_backgroundSaNode.actualHeight) / 2.0f;
			}

			TrackEntry te = _backgroundSa.setAnimationForTrack(0, "ui1", false);
			// "ui2" is queued to loop once "ui1" ends, with ui1's duration as the delay.
			_backgroundSa.state.AddAnimation(0, "ui2", true, te.Animation.Duration);

			// The ship is built here rather than on its own cue because it is placed at a bone of
			// this background skeleton.
			PlayShipAnimation();
		}

		private  void PlayForeground()
		{
			_foregroundSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_144", 2f, m_foregroundSaNode.m_saNode);
			_foregroundSa.setAnimationForTrack(0, "ui1", false);
		}

		private  void PlayForegroundEffect()
		{
			_foregroundEffect = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_141", 2f, m_foregroundEffectNode.m_saNode);
			_foregroundEffect.setAnimationForTrack(0, "ui1", false);
		}

		private void PlayShipEffect()
		{
			SkeletonAnimation sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_resource_23", 2f);
			// Inserted one index above the ship so the effect draws over it. This reads _shipSa,
			// which is set only between PlayShipAnimation and PlayEvolveOverAnimation.
			AddChildAt(sa.graph, GetChildIndex(_shipSa.graph) + 1);
			// The bone position is taken in this node's coordinates because the effect is a direct
			// child of this node.
			sa.graph.xy = _backgroundSa.getBonePosition(this, "eft_ctrl");
			sa.setAnimationForTrack(0, "resource1", false);
		}

		private  void PlayShipAnimation()
		{
			// One is subtracted so the first skeleton is the ship before evolving. For id 3 this
			// loads "SpaceShip2", and PlayShowAnimation later loads "SpaceShip3".
			int shipId = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData().SpaceShipId - 1;
			string spineName = string.Format("SpaceShip{0}", shipId);
			_shipSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(spineName, 1f);
			// Inserting at the title label's index moves the label one step up, so the title stays
			// drawn above the ship.
			AddChildAt(_shipSa.graph, GetChildIndex(m_titleLabel));
			_shipSa.graph.scale = new Vector2(4f, 4f);
			_shipSa.graph.position = _backgroundSa.getBonePosition(_shipSa.graph, "ship_ctrl");

			TrackEntry te = _shipSa.setAnimationForTrack(0, "ship_evolve1", false);
			// ship_evolve6 loops after ship_evolve1 until PlayEvolveAnimation replaces track 0,
			// 6.1666665 s after this call, which is about 6.67 s on the main timeline.
			_shipSa.state.AddAnimation(0, "ship_evolve6", true, te.Animation.Duration);

			DOTween.Sequence()
				.AppendInterval(6.1666665f).AppendCallback(new TweenCallback(PlayEvolveAnimation))
				.SetTarget(this);
		}

		private void PlayEvolveAnimation()
		{
			// Replaces whatever is looping on track 0; the returned entry supplies how long to
			// wait before the ship is dropped.
			TrackEntry te = _shipSa.setAnimationForTrack(0, "ship_evolve2", false);
			DOTween.Sequence()
				.AppendInterval(te.Animation.Duration).AppendCallback(new TweenCallback(PlayEvolveOverAnimation))
				.SetTarget(this);
		}

		private void PlayEvolveOverAnimation()
		{
			// Detaching the native object hides the pre-evolution ship, and clearing the field
			// lets PlayShowAnimation install the evolved one.
			_shipSa.graph.SetNativeObject(null);
			_shipSa = null;
		}

		private  void PlayShowAnimation()
		{
			SkeletonAnimation outterLightAnimation = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_145", 2f, m_showEffectNode.m_saNode);
			outterLightAnimation.setAnimationForTrack(0, "ui1", false);

			SpaceShipData shipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
			int shipId = shipData.SpaceShipId;
			string spineName = string.Format("SpaceShip{0}", shipId);
			// Uses the same placement as PlayShipAnimation but the current ship id, so the evolved
			// ship appears where the old one stood.
			_shipSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(spineName, 2f);
			AddChildAt(_shipSa.graph, GetChildIndex(m_titleLabel));
			_shipSa.graph.scale = new Vector2(4f, 4f);
			_shipSa.graph.position = _backgroundSa.getBonePosition(_shipSa.graph, "ship_ctrl");

			TrackEntry te = _shipSa.setAnimationForTrack(0, "ship_evolve3", false);
			_shipSa.state.AddAnimation(0, "ship_evolve4", true, te.Animation.Duration);


			// Stars appear 4/24 s after the reveal and the title 20/24 s after that, so the title
			// comes 1 s into the reveal.
			DOTween.Sequence()
				.AppendInterval(4f / 24.0f).AppendCallback(new TweenCallback(PlayStarAnimation))
				.AppendInterval(20f / 24.0f).AppendCallback(new TweenCallback(PlayLabelAnimation))
				.SetTarget(this);
		}

		private  void PlayStarAnimation()
		{
			Desc_Icon.GradeNode grade = m_grade as Desc_Icon.GradeNode;
			SpaceShipData shipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
			// The star count is read from the current ship's grade at the moment of this cue.
			grade.Count = shipData.Grade;
			grade.SetScale(1.2f, 1.2f);
			grade.PlayAnimation();
		}

		private void PlayLabelAnimation()
		{
			SoildLabel titleLabel = m_titleLabel as SoildLabel;
			titleLabel.FontSize = 93;
			titleLabel.Text = Common.LocalizedStringForKey(@"EVOLVE SUCCESSFULLY");
			// Each button scales from 0 to 1.1 and then settles at 1, taking 0.1 s per step.
			DOTween.Sequence().Append(m_sureButton.TweenScale(new Vector2(1.1f, 1.1f), 0.1f)).Append(m_sureButton.TweenScale(new Vector2(1, 1), 0.1f)).SetTarget(this);
			DOTween.Sequence().Append(m_facebookShareButton.TweenScale(new Vector2(1.1f, 1.1f), 0.1f)).Append(m_facebookShareButton.TweenScale(new Vector2(1, 1), 0.1f)).SetTarget(this);
			// The title grows to full size over 1/6 s, eased by setCurveEase with (0.25, 0, 0.75,
			// 1). Input is allowed only after this completes.
			DOTween.Sequence()
				.Append(FairyGUIAction.setCurveEase(m_titleLabel.TweenScale(new Vector2(1, 1), 1f/6.0f), 0.25f, 0, 0.75f, 1)).AppendCallback(()=> {
					CheckCanTouch();
				})
				.SetTarget(m_titleLabel);
		}

		private void CheckCanTouch()
		{
			if (!_isFirstShared)
			{
				// Waits _waitShowShareTime (2 s), then switches to Input and opens the share
				// window in one step.
				DOTween.Sequence().SetTarget(this).AppendInterval(_waitShowShareTime).OnComplete(()=> {
					AutoShowSharePopup();
				});


			}
			else
			{
				Status = SpaceShipEvolveAnimeStatus.Input;
			}
		}

		private void AutoShowSharePopup()
		{
			Status = SpaceShipEvolveAnimeStatus.Input;
			// The status must already be Input here, because FacebookShareEvent returns without
			// showing anything in any other state.
			Common.SetBoolToUserDefaults(true, SpaceShipEvolveFirstShared);
			FacebookShareEvent();
		}

		private void TouchEvent()
		{
			// Ignored during the animation and after confirming, so repeated taps cannot restart
			// the exit.
			if (_status != SpaceShipEvolveAnimeStatus.Input)
				return;

			PlayOverAnimation();
		}

		private void FacebookShareEvent()
		{
			if (_status != SpaceShipEvolveAnimeStatus.Input)
				return;

			// A new window is built on each accepted click and handed to the popup handler.
			FacebookShareWindow window = new FacebookShareWindow();
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
		}

		private void PlayOverAnimation()
		{
			// Switching to Over first makes both button handlers reject any further clicks.
			Status = SpaceShipEvolveAnimeStatus.Over;
			FairyGUIAction.stopAllActions(m_titleLabel);
			// The exit clip's length paces the rest: the controls shrink at once, the cover fades
			// in after the clip, and then OnCompleted fires.
			TrackEntry te = _shipSa.setAnimationForTrack(0, "ship_evolve5", false);
			DOTween.Sequence()
				.AppendCallback(new TweenCallback(()=> {
					FairyGUIAction.setCurveEase(m_grade.TweenScale(new Vector2(0, 0), 0.1f), 0.25f, 0, 0.75f, 1);
					FairyGUIAction.setCurveEase(m_sureButton.TweenScale(new Vector2(0, 0), 0.1f), 0.25f, 0, 0.75f, 1);
					FairyGUIAction.setCurveEase(m_facebookShareButton.TweenScale(new Vector2(0, 0), 0.1f), 0.25f, 0, 0.75f, 1);
					FairyGUIAction.setCurveEase(m_titleLabel.TweenScale(new Vector2(0, 0), 0.1f), 0.25f, 0, 0.75f, 1);
				}))
				.AppendInterval(te.Animation.Duration)
				.Append(m_cover.TweenFade(1, 0.1f))
				.AppendCallback(new TweenCallback(() => {
					// OnCompleted may have no subscribers, so it is checked before being raised.
					if (OnCompleted != null)
					{
						OnCompleted();
					}
				}))
				.SetTarget(this);
		}
	}
}
