/*
 * Pins nodes to bones of a Spine skeleton. addFollowObject looks the bone up by name once and
 * places the node on it right away. After each base animation step, update copies every tracked
 * bone's world X and Y into its node's position. The list is emptied on disable, so followers must
 * be added again after the object is re-enabled.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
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
			this._objs.Clear();
			base.onDisable();
		}

		public override void update(float dt)
		{
			base.update(dt);
			
			foreach(var follower in this._objs)
			{
				follower.node.position = new Vector3(follower.bone.WorldX, follower.bone.WorldY);
			}
		}

		public void addFollowObject(INode node, string boneName)
		{
			FollowSkeletonAnimationObject follower = new FollowSkeletonAnimationObject();
			follower.bone = this.Skeleton.FindBone(boneName);
			follower.node = node;
			this._objs.Add(follower);
			
			follower.node.position = new Vector3(follower.bone.WorldX, follower.bone.WorldY);
		}
	}
}
