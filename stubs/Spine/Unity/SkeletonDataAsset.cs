// Stands in for the Spine runtime for Unity (spine-unity): SkeletonDataAsset and AtlasAsset, the
// assets a skeleton is made from, with the members this game's copy added (spineName, animeMap1).
// Own code written from the game's calls. The skeleton text (see Spine/SkeletonData.cs for its
// form) is read once, when first asked for; the atlas is kept but not read (no renderer).
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
	public class AtlasAsset : ScriptableObject
	{
		public TextAsset atlasFile;
	}

	public class SkeletonDataAsset : ScriptableObject
	{
		public AtlasAsset[] atlasAssets = new AtlasAsset[0];
		public float scale = 0.01f;
		public TextAsset skeletonJSON;
		// The name the asset was made for; the cache releases it by this name.
		public string spineName;
		// Animation name -> number sent in the battle sync messages: 1, 2, ... in the order of the
		// skeleton's animations.
		public Dictionary<string, byte> animeMap1;

		SkeletonData _skeletonData;
		AnimationStateData _stateData;

		// Makes an asset from a skeleton text (and its atlas, which may be null); with initialize
		// set the text is read at once.
		public static SkeletonDataAsset CreateRuntimeInstance(TextAsset skeletonDataFile, AtlasAsset atlasAsset, bool initialize, float scale = 0.01f) {
			var asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
			asset.skeletonJSON = skeletonDataFile;
			asset.atlasAssets = atlasAsset == null ? new AtlasAsset[0] : new[] { atlasAsset };
			asset.scale = scale;
			if (initialize) {
				asset.GetSkeletonData(true);
			}
			return asset;
		}

		public SkeletonData GetSkeletonData(bool quiet) {
			if (_skeletonData != null) {
				return _skeletonData;
			}
			if (skeletonJSON == null) {
				if (!quiet) {
					Debug.LogError("Skeleton JSON file not set for SkeletonData asset: " + name);
				}
				return null;
			}
			_skeletonData = SkeletonData.Read(skeletonJSON.text, scale);
			animeMap1 = new Dictionary<string, byte>();
			byte count = 1;
			foreach (var animation in _skeletonData.Animations) {
				animeMap1[animation.Name] = count++;
			}
			return _skeletonData;
		}

		public AnimationStateData GetAnimationStateData() {
			if (_stateData == null) {
				var data = GetSkeletonData(false);
				if (data != null) {
					_stateData = new AnimationStateData(data);
				}
			}
			return _stateData;
		}
	}
}
