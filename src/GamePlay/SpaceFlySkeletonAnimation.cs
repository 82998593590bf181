/*
 * Spine animation that plays lightning effects on an endless DOTween loop. The node is hidden at
 * first. After 10 s it plays "{animationName}_1", after a further 6 s it plays
 * "{animationName}_2", and then the cycle repeats. Each play shows the node for the clip's length
 * through runShowActionByDuration, and hides it if the clip cannot be set.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;

using QuavoLin;

namespace GamePlay {
	public class SpaceFlySkeletonAnimation:SkeletonAnimation {

		// 动画名称
		public string animationName;

		public SpaceFlySkeletonAnimation () {

		}

		// 执行特效动作
		public void runEffectAction() {
			visible = false;

			Sequence s = DOTween.Sequence();
			// Target and id let the sequence be found later, for example with DOTween.Kill(10).
			s.target = this;
			s.id = 10;

			// 间隔10s
			s.AppendInterval(10.0f);

			// 开始执行大闪电动作
			s.AppendCallback(()=>{
				runBigLightningAction();
			});

			// 间隔6s
			s.AppendInterval(6.0f);

			// 开始执行小闪电动作
			s.AppendCallback(()=>{
				runMiddleLightningAction();
			});

			// 多次循环
			s.SetLoops(-1);
		}

		// 执行大闪电动作
		public void runBigLightningAction() {
			visible = true;

			var trackEntry = this.setAnimationForTrack(0, animationName + "_1", false);
			if(trackEntry != null) {
				INodeAction.runShowActionByDuration(this, trackEntry.Animation.Duration, false);
			}
			else {
				this.visible = false;
			}
		}

		// 执行小闪电动作
		public void runMiddleLightningAction() {
			visible = true;

			var trackEntry = this.setAnimationForTrack(0, animationName + "_2", false);
			if(trackEntry != null) {
				INodeAction.runShowActionByDuration(this, trackEntry.Animation.Duration, false);
			}
			else {
				this.visible = false;
			}
		}
	}
}
