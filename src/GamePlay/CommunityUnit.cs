/*
 * Owns one Spine skeleton that it hangs under the unit's back-boss animation node and whose named
 * bone it exposes. createNode must run before setBodyPosition or any read of bone. removeNode
 * clears the bone and detaches the skeleton.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace GamePlay
{
	public class CommunityUnit
	{
		public Spine.Unity.SkeletonAnimation sa;

		public Bone bone { get; private set; }

		private string parentName
		{
			get
			{
				return global::ShowTag.BattleBackBossAnimateNode;
			}
		}

		public void createNode(Unit unit, Dictionary<string, object> config)
		{
			// The config must supply "key" (the cached skeleton), "animation" (looped on track 0)
			// and "bone".
			Spine.Unity.SkeletonAnimation skeletonAnimationForKey = unit.cacheMgr.getSkeletonAnimationForKey(config["key"].toString(null));
			skeletonAnimationForKey.setAnimationForTrack(0, config["animation"].toString(null), true, 0f);
			unit.baseNode.getChild(parentName).addChild(skeletonAnimationForKey);
			sa = skeletonAnimationForKey;
			bone = skeletonAnimationForKey.skeleton.FindBone(config["bone"].toString(null));
		}

		public void removeNode()
		{
			bone = null;
			// The bone is cleared first, so callers that check it stop using it before the
			// skeleton leaves the scene.
			INodeChild.removeFromParent(ref sa);
		}

		public void setBodyPosition(Vector3 position)
		{
			sa.position = position;
		}
	}
}
