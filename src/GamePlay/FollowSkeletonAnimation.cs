using Spine;
using Spine.Unity;
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	/// <summary>
	/// Pairs a node with the bone whose world position it copies every frame.
	/// </summary>
	internal class FollowSkeletonAnimationObject
	{
		public INode node;
		public Bone bone;
	}

	public class FollowSkeletonAnimation : SkeletonAnimation
	{
		private List<FollowSkeletonAnimationObject> _objs;

		public FollowSkeletonAnimation()
		{}

		public override void Awake()
		{
			base.Awake();
			this._objs = new List<FollowSkeletonAnimationObject>();
		}

		public override void onDisable()
		{
			// Followers are dropped when disabled, so they must be added again after the animation
			// is re-enabled.
			this._objs.Clear();
			base.onDisable();
		}

		public override void update(float dt)
		{
			base.update(dt);
			
			foreach(var obj in this._objs)
			{
				// Runs after the base update so the bone positions are from the current frame.
				obj.node.position = new Vector3(obj.bone.WorldX, obj.bone.WorldY);
			}
		}

		public void addFollowObject(INode node, string boneName)
		{
			FollowSkeletonAnimationObject obj = new FollowSkeletonAnimationObject();
			// If the bone name is not found, the position read just below fails.
			obj.bone = this.Skeleton.FindBone(boneName);
			obj.node = node;
			this._objs.Add(obj);
			
			obj.node.position = new Vector3(obj.bone.WorldX, obj.bone.WorldY);
		}
	}
}
