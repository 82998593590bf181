using FairyGUI;
using UnityEngine;

namespace Spine.Unity {
	/// <summary>
	/// Builds SkeletonAnimations: on a new GameObject from Spine data, or from a Spine name for a
	/// FairyGUI graph. A node built from a name retains its data in CacheManager and releases it
	/// when destroyed.
	/// </summary>
	public static class SkeletonAnimation_Init {
		
		public static SkeletonAnimation getSkeletonAnimation(SkeletonDataAsset skeletonDataAsset, string name) {
			return getSkeletonAnimation<SkeletonAnimation>(skeletonDataAsset, name);
		}
		
		public static T getSkeletonAnimation<T>(SkeletonDataAsset skeletonDataAsset, string name) where T : SkeletonAnimation {
			return SkeletonRenderer.AddSpineComponent<T>(new GameObject(name), skeletonDataAsset);
		}
		
		/// <summary>
		/// The animation of the named Spine data at that scale, shown in graph (a new graph when
		/// none is given, to be added to a component by the caller); the scale is 2 when not given.
		/// </summary>
		public static SkeletonAnimation getSkeletonAnimationGGraph(string name, float scale = 2f, GGraph graph = null) {
			if (graph == null) {
				graph = UIObjectFactory.NewObject("graph").asGraph;
			}
			SkeletonDataAsset skeletonDataAsset = CacheManager.AddSkeletonDataAsset(name, scale);
			SkeletonAnimation skeletonAnimation = getSkeletonAnimation(skeletonDataAsset, name);
			skeletonAnimation.ownsSkeletonData = skeletonDataAsset != null;
			skeletonAnimation.wrapper = new GoWrapper(skeletonAnimation.gameObject);
			graph.SetNativeObject(skeletonAnimation.wrapper);
			// The sorting layer is matched to FairyGUI's so the skeleton draws inside the UI.
			skeletonAnimation.meshRenderer.sortingLayerName = NGraphics.sortingLayer;
			skeletonAnimation.graph = graph;
			return skeletonAnimation;
		}
	}
}
