/*
 * A plain CCNode that carries a public SkeletonAnimation reference.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;

namespace GamePlay
{
	public class SpaceFlyContainerNode:CCNode
	{
		public SkeletonAnimation skeletonNode;

		public SpaceFlyContainerNode () {
		}
	}
}
