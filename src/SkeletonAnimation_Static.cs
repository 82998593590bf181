using Spine.Unity;
using UnityEngine;

/// <summary>
/// Loads Spine data by name through the FileUtils index. The imported asset is the file named
/// by FileUtils.spineSkeletonDataName (its skeleton text); runtime data is made from the
/// FileUtils.spineFileName skeleton and the spineAtlasName atlas. Both are named after the Spine
/// name, which is kept in spineName.
/// </summary>
public static class SkeletonAnimation_Static
{
	public static SkeletonDataAsset getSkeletonDataAsset(string name, float scale = 0.01f, bool runtime = false)
	{
		TextAsset skeletonFile;
		AtlasAsset atlasAsset = null;
		if (runtime)
		{
			skeletonFile = FileUtils.Instance.LoadFromFile<TextAsset>(FileUtils.spineFileName(name));
			TextAsset atlasFile = FileUtils.Instance.LoadFromFile<TextAsset>(FileUtils.spineAtlasName(name));
			if (atlasFile != null)
			{
				atlasAsset = ScriptableObject.CreateInstance<AtlasAsset>();
				atlasAsset.atlasFile = atlasFile;
			}
		}
		else
		{
			skeletonFile = FileUtils.Instance.LoadFromFile<TextAsset>(FileUtils.spineSkeletonDataName(name));
		}
		if (skeletonFile == null)
		{
			return null;
		}
		SkeletonDataAsset skeletonDataAsset = SkeletonDataAsset.CreateRuntimeInstance(skeletonFile, atlasAsset, true, scale);
		skeletonDataAsset.name = name;
		skeletonDataAsset.spineName = name;
		return skeletonDataAsset;
	}
}
