/*
 * Toggles an auto-explore state and its visual feedback. A looping spine glow is created invisible
 * during construction. SetAuto stores the flag and fades the glow in or out over 5/30 s. Turning
 * it on also bounces the label, and turning it off snaps the label back to normal size.
 */
using UnityEngine;
using FairyGUI;
using Spine;
using Spine.Unity;
using DG.Tweening;

namespace Desc_AreaMap
{
	public class AutoExploreButton : UI_AutoExploreButton
	{
		private bool _auto = false;

		private SkeletonAnimation _effectSa;

		public bool Auto { get { return _auto; } }

		public AutoExploreButton() {}

		public override void Dispose()
		{
			base.Dispose();
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			string armature_name_effect = "eft_ui_148";
			_effectSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(armature_name_effect, 2f, m_effectSa);
			_effectSa.setAnimationForTrack(0, "ui1", true);
			_effectSa.opacity = 0;

		}

		public void SetAuto(bool auto)
		{
			_auto = auto;

			if (_auto)
			{
				Sequence sequence = DOTween.Sequence();
				sequence.SetTarget(this);
				sequence.Append(m_label.TweenScale(new Vector2(1.2f, 1.2f), 3f / 30f)).Append(m_label.TweenScale(new Vector2(1f, 1f), 3f / 30f));
				// SetUpdate(true) runs the fade on unscaled time, so it still completes while
				// Time.timeScale is zero.
				DOTween.To(()=> _effectSa.opacity, x=> _effectSa.opacity = x, 1f, 5.0f / 30).SetUpdate(true);
			}
			else
			{
				m_label.scale = new Vector2(1f, 1f);
				DOTween.To(()=> _effectSa.opacity, x=> _effectSa.opacity = x, 0f, 5.0f / 30).SetUpdate(true);
			}
		}
	}
}
