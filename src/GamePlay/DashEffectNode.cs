/*
 * Spine animation for a dash effect that adds each frame's time to an elapsed total and asks its
 * owning sprint node to remove it once that total reaches duration. The owner is held only through
 * a weak reference, so this effect does not keep it alive.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;
using DG.Tweening;

using Random = System.Random;

namespace GamePlay
{
	// 冲刺特效 spine
	public class DashEffectNode : SkeletonAnimation
	{
	    private float _elapsed;
		public float duration;
		
		private WeakReference _wrExtraNode;
		public SpaceSprintExtraNode extraNode
		{
	        get
			{
				return this._wrExtraNode == null ? null : (SpaceSprintExtraNode)this._wrExtraNode.Target;
			}
	        set
			{
	            this._wrExtraNode = value != null ? new WeakReference(value) : null;
			}
		}
		
		public String spine;
		public String bone;    
		
		public String defaultAnimation;
	    
	    public override void update(float dt)
	    {
	        base.update(dt);
	        
	        this._elapsed += dt;
			
			if (this._elapsed >= this.duration)
			{
	            // The check uses >=, so removal is requested on the first update where the elapsed
	            // total reaches duration.
	            this.extraNode.removeDashNode(this);
			}
		}

	    public void runDefaultAnimation()
		{
			this.setAnimationForTrack(0, this.defaultAnimation, true);
		}
	}
}
