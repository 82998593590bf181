/*
 * Animates the top icon of the ship dash mode button and chooses its background by area. Reload
 * sets the bottom node's icon for the current area and sets the status page from the resource
 * count. It then clears the bottom effect and starts one looping bob: a slow one for "NotEnough",
 * or a quick bouncy one with a Spine effect for "CanOpen". Bottom must be assigned before Reload
 * runs, because Reload and PlayCanOpen both write into it. PlayUnlockAnimation ends by calling
 * Reload, so the unlock pop always hands over to the looping state.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using QuavoLin.NotificationCenter;
using MiviZo;

namespace Desc_AreaMap
{
	public class SpaceShipDashModeButton : UI_SpaceShipDashModeButton
	{
		/// <summary>
		/// Bottom plate node shared with the owning node; its m_bottom holds the area icon and its
		/// m_graph holds the Spine effect.
		/// </summary>
		private UI_ModeBottomNode _bottom;
		private ResourceData _resourceData;

		public SpaceShipDashModeButton()
		{

		}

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

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
		}

		public override void Dispose()
		{
			// Stops running child actions and drops notification registrations before the base
			// disposal, so neither outlives the component.
			this.stopAllChildActions ();
			NotificationCenter.Default.RemoveRegister (this);
			base.Dispose ();
		}

		/// <summary>
		/// Opens the dash window as a popup.
		/// </summary>
		private void DashEvent()
		{
			ShipDashWindow sWindow = new ShipDashWindow ();
			PopupDataHandler.Instance.ShowWindow (sWindow);
		}

		/// <summary>
		/// Shows an alert whose text is "success" or a failure key, depending on whether the
		/// response data converts to a dictionary. Any "changeObject" in the response is first
		/// pushed into the object data handler.
		/// </summary>
		private void TestLoadDataHandler(HTTPRequest request, HTTPMessage response)
		{
			Dictionary<string, object> dic = response.Data.toDictionary();


			string titleText = Common.LocalizedStringForKey("success");
			if(dic == null)
			{
				titleText =  Common.LocalizedStringForKey("失败");
			}
			Dictionary<string, object> changeObject = dic.dictionaryValue("changeObject");
			if(changeObject != null)
			{
				DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects (changeObject);
			}

			AlertWindow alert = new AlertWindow (String.Empty, titleText);
			PopupDataHandler.Instance.ShowWindow (alert);
		}

		public void Reload()
		{
			AreaData currentAreaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData ();
			_bottom.m_bottom.url = UIPackage.NormalizeURL ("ui://Resource_AreaMap" + Mathf.Min(currentAreaData.AreaId, 7) + "/ModeIconBg");
			ReloadStatus ();
			if (m_status.selectedPage.Equals ("Locked"))
			{
				return;
			}
			// Clears the previous bob and Spine effect before a new loop starts, so animations and
			// effects don't stack on repeated reloads.
			this.stopAllChildActions ();
			_bottom.m_graph.SetNativeObject (null);

			if (m_status.selectedPage.Equals ("CanOpen")) {
				PlayCanOpen ();
			} else if (m_status.selectedPage.Equals ("NotEnough")) {
				PlayNotEnough ();
			}

		}

		private void ReloadStatus()
		{
			// A count of 0 or less gives "NotEnough"; any positive count gives "CanOpen".
			m_status.selectedPage = _resourceData.Count > 0 ? "CanOpen" : "NotEnough";
		}
		/// <summary>
		/// 能量不够的情况
		/// </summary>
		private void PlayNotEnough()
		{
			// Bobs the top up 10 and back twice, at 1.5 s per step, so each cycle lasts 6 s and
			// repeats without end; SetTarget(this) ties the sequence to this component.
			DOTween.Sequence ()
				.Append (this.m_top.TweenMoveY (-10, 1.5f).setCurveEase (0.25f, 0f, 0.75f, 1f))
				.Append (this.m_top.TweenMoveY (0, 1.5f).setCurveEase (0.25f, 0f, 0.75f, 1f))
				.Append (this.m_top.TweenMoveY (-10, 1.5f).setCurveEase (0.25f, 0f, 0.75f, 1f))
				.Append (this.m_top.TweenMoveY (0, 1.5f).setCurveEase (0.25f, 0f, 0.75f, 1f))
				.SetLoops (-1).SetTarget (this);
			
		}
		/// <summary>
		/// 跳转开启
		/// </summary>
		private void PlayCanOpen()
		{
			this.stopAllChildActions ();
			// One 1.7667 s cycle: a 0.5 s dip and return, three 1/6 s hops (+10, -26, back to 0),
			// then two 2/15 s settle steps (-9, 0). It loops forever.
			DOTween.Sequence ()
				.Append (this.m_top.TweenMoveY (-10, 0.5f).setCurveEase (0.25f, 0f, 0.75f, 1f))
				.Append (this.m_top.TweenMoveY (0, 0.5f).setCurveEase (0.25f, 0f, 0.75f, 1f))
				.Append (this.m_top.TweenMoveY (10, 1f / 6f).setCurveEase (0.25f, 0f, 0.75f, 1f))
				.Append (this.m_top.TweenMoveY (-26, 1f / 6f).setCurveEase (0.25f, 0.57f, 0.31f, 1f))
				.Append (this.m_top.TweenMoveY (0, 1f / 6f).setCurveEase (0.54f, 0f, 0.85f, 0.7f))
				.Append (this.m_top.TweenMoveY (-9, 2f / 15f).setCurveEase (0.07f, 0.18f, 0.46f, 1f))
				.Append (this.m_top.TweenMoveY (0, 2f / 15f).setCurveEase (0.44f, 0f, 0.75f, 1f))
				.SetLoops (-1).SetTarget (this);

			if (! m_status.selectedPage.Equals ("Locked"))
			{
				// Attaches the "eft_ui_111" effect to the bottom graph and loops its "ui1"
				// animation on track 0.
				SkeletonAnimation spine = SkeletonAnimation_Init.getSkeletonAnimationGGraph ("eft_ui_111", 2f, _bottom.m_graph);
				spine.setAnimationForTrack(0, "ui1",true,0);
			}
		}

		public void PlayUnlockAnimation()
		{
			this.stopAllChildActions ();
			// Grows the button back to scale 1 over 0.4 s. The owning node set the top's scale to
			// 0 before calling this method.
			base.TweenScale (new Vector2 (1, 1), 0.4f).setCurveEase (0.25f, 0f, 0.75f, 1);
			// Two quick hops (40 and 20) take 0.733 s in total; then Reload picks and starts the
			// looping animation for the current status.
			DOTween.Sequence ()
				.Append (this.m_top.TweenMoveY (40, 0.2f).setCurveEase (0.25f, 0f, 0.75f, 1))
				.Append (this.m_top.TweenMoveY (0, 0.2f).setCurveEase (0.25f, 0f, 0.75f, 1))
				.Append (this.m_top.TweenMoveY (20, 1f / 6f).setCurveEase (0.25f, 0f, 0.75f, 1))
				.Append (this.m_top.TweenMoveY (0, 1f / 6f).setCurveEase (0.25f, 0f, 0.75f, 1))
				.OnComplete (Reload)
				.SetTarget (this);

		}
			
	}
}
