/*
 * Spine wind effect that switches track 0 to a looping "animation2" and, after the given delay,
 * back to a looping "animation1". The animated flag makes a start while running, or a stop while
 * idle, do nothing.
 */
using System;
using Spine;
using Spine.Unity;
using DG.Tweening;

using Random = System.Random;

namespace GamePlay
{
	// 风特效
	internal class WindEffectNode : SkeletonAnimation
	{
		internal Boolean animated;
		
	    public void runWindAnimation(float delay)
		{
			if (this.animated)
			{
				return;
			}
			
			this.animated = true;
			
			this.setAnimationForTrack(0, "animation2", true);
			
			INodeAction.runCallbackByDuration(this, delay, this.stopWindAnimation);
		}

		public void stopWindAnimation()
		{
			if (!this.animated)
			{
				return;
			}
			
			this.animated = false;
			
			this.setAnimationForTrack(0, "animation1", true);
		}
	}
}
