// Stands in for the Spine runtime for Unity (spine-unity): SkeletonRenderer, the base component of
// the game's own SkeletonAnimation, with its factory methods, the interfaces and delegate that
// SkeletonAnimation names, the SpineAnimation field attribute and the SkeletonExtensions the game
// calls. Own code written from the game's calls. There is no renderer: the component makes the
// skeleton from its SkeletonDataAsset and keeps a MeshRenderer on its GameObject that the game
// sorts and shows or hides; no mesh is built.
using System;
using UnityEngine;

namespace Spine.Unity
{
	public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);

	public interface ISkeletonAnimation
	{
	}

	public interface IAnimationStateComponent
	{
		AnimationState AnimationState { get; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpineAnimation : Attribute
	{
	}

	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		[NonSerialized] public bool valid;
		[NonSerialized] public Skeleton skeleton;

		public SkeletonDataAsset SkeletonDataAsset {
			get { return skeletonDataAsset; }
		}

		public Skeleton Skeleton {
			get {
				Initialize(false);
				return skeleton;
			}
		}

		public MeshRenderer meshRenderer { get; private set; }

		public static T NewSpineGameObject<T>(SkeletonDataAsset skeletonDataAsset) where T : SkeletonRenderer {
			return AddSpineComponent<T>(new GameObject("New Spine GameObject"), skeletonDataAsset);
		}

		// The component wakes without data; it is made valid once the asset is set.
		public static T AddSpineComponent<T>(GameObject gameObject, SkeletonDataAsset skeletonDataAsset) where T : SkeletonRenderer {
			var component = gameObject.AddComponent<T>();
			if (skeletonDataAsset != null) {
				component.skeletonDataAsset = skeletonDataAsset;
				component.Initialize(false);
			}
			return component;
		}

		public virtual void Awake() {
			meshRenderer = GetComponent<MeshRenderer>();
			if (meshRenderer == null) {
				meshRenderer = gameObject.AddComponent<MeshRenderer>();
			}
			Initialize(false);
		}

		public virtual void ClearState() {
			if (skeleton != null) {
				skeleton.SetToSetupPose();
			}
		}

		// Builds the skeleton from the asset; valid stays false while there is no skeleton data.
		public virtual void Initialize(bool overwrite) {
			if (valid && !overwrite) {
				return;
			}
			valid = false;
			skeleton = null;
			if (skeletonDataAsset == null) {
				return;
			}
			var skeletonData = skeletonDataAsset.GetSkeletonData(false);
			if (skeletonData == null) {
				return;
			}
			skeleton = new Skeleton(skeletonData);
			skeleton.UpdateWorldTransform();
			valid = true;
		}

		// The mesh would be built here; there is no renderer.
		public virtual void LateUpdate() {
		}

		public virtual void OnDisable() {
		}

		public virtual void OnDestroy() {
		}
	}

	public static class SkeletonExtensions
	{
		public static Vector2 GetSkeletonSpacePosition(this Bone bone) {
			return new Vector2(bone.WorldX, bone.WorldY);
		}

		public static void SetColor(this Skeleton skeleton, Color color) {
			skeleton.r = color.r;
			skeleton.g = color.g;
			skeleton.b = color.b;
			skeleton.a = color.a;
		}
	}
}
