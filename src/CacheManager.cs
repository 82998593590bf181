using System.Collections.Generic;
using FairyGUI;
using QuavoLin;
using Spine.Unity;
using UnityEngine;
using ZalvaRix;

/// <summary>
/// Shared cache of UI packages, Spine data and textures by name, over the ZalvaRix cache objects.
/// Every Add retains the entry and every Remove releases it; an entry no longer retained stays
/// loaded, so adding it again is free, until CleanCaches unloads it (the scene change does).
/// Const packages are never unloaded. Avatar textures are kept by path for the whole run.
/// </summary>
public class CacheManager : SingletonData<CacheManager>
{
	private Dictionary<string, ICacheObject> _packages;

	private HashSet<string> _constPackages;

	private Dictionary<string, ICacheObject> _skeletonDataAssets;

	private Dictionary<string, ICacheObject> _textures;

	private Dictionary<string, AvatarTextureCacheObject> _avatarTextures;

	protected override void OnInit()
	{
		_packages = new Dictionary<string, ICacheObject>();
		_constPackages = new HashSet<string>();
		_skeletonDataAssets = new Dictionary<string, ICacheObject>();
		_textures = new Dictionary<string, ICacheObject>();
		_avatarTextures = new Dictionary<string, AvatarTextureCacheObject>();
	}

	/// <summary>
	/// With a callback it is called once the package is there (at once when it already is).
	/// </summary>
	public static void AddPackage(string name, LoaderCallback callback = null)
	{
		Instance.retain<UIPackageCacheObject>(Instance._packages, new UIPackageCacheParam(name, callback));
	}

	public static void RemovePackage(string name)
	{
		Instance.release(Instance._packages, name);
	}

	/// <summary>
	/// Adds a package that stays for the whole run.
	/// </summary>
	public static void AddConstPackage(string name)
	{
		Instance._constPackages.Add(name);
		AddPackage(name);
	}

	/// <summary>
	/// A name that does not load gives null and is not kept, so a later call tries again.
	/// </summary>
	public static SkeletonDataAsset AddSkeletonDataAsset(string name, float scale)
	{
		SkeletonDataAssetCacheObject cacheObject = Instance.retain<SkeletonDataAssetCacheObject>(Instance._skeletonDataAssets, new SkeletonDataAssetCacheParam(name, null, scale));
		if (cacheObject.SkeletonDataAsset == null)
		{
			Instance._skeletonDataAssets.Remove(name);
			return null;
		}
		return cacheObject.SkeletonDataAsset;
	}

	public static void RemoveSkeletonDataAsset(string name)
	{
		Instance.release(Instance._skeletonDataAssets, name);
	}

	public static Texture2D AddTexture(string name, string bundleName)
	{
		return Instance.retain<TextureCacheObject>(Instance._textures, new TextureCacheParam(name, bundleName)).Texture;
	}

	public static void RemoveTexture(string name)
	{
		Instance.release(Instance._textures, name);
	}

	/// <summary>
	/// The texture for a UI loader; it is not retained, so it lasts until the next CleanCaches.
	/// </summary>
	public static NTexture AddNTexture(string name)
	{
		TextureCacheObject cacheObject = Instance.get<TextureCacheObject>(Instance._textures, new TextureCacheParam(name, null));
		return cacheObject.Texture == null ? null : new NTexture(cacheObject.Texture);
	}

	/// <summary>
	/// The entry for an avatar image path ("file://" in front or not); its Texture is null until
	/// the file exists or a texture is saved into it.
	/// </summary>
	public static AvatarTextureCacheObject AddAvatarTexture(string path)
	{
		AvatarTextureCacheObject cacheObject;
		if (!Instance._avatarTextures.TryGetValue(path, out cacheObject))
		{
			cacheObject = new AvatarTextureCacheObject();
			cacheObject.Load(new TextureCacheParam(path, null));
			Instance._avatarTextures[path] = cacheObject;
		}
		return cacheObject;
	}

	/// <summary>
	/// Unloads every entry that nothing retains any more.
	/// </summary>
	public void CleanCaches()
	{
		clean(_packages);
		clean(_skeletonDataAssets);
		clean(_textures);
	}

	private T get<T>(Dictionary<string, ICacheObject> cache, ICacheParam param) where T : ICacheObject, new()
	{
		ICacheObject cacheObject;
		if (!cache.TryGetValue(param.Name, out cacheObject))
		{
			cacheObject = new T();
			cache[param.Name] = cacheObject;
			cacheObject.Load(param);
		}
		cacheObject.OnSpawn(param);
		return (T)cacheObject;
	}

	private T retain<T>(Dictionary<string, ICacheObject> cache, ICacheParam param) where T : ICacheObject, new()
	{
		T cacheObject = get<T>(cache, param);
		cacheObject.RetainCount++;
		return cacheObject;
	}

	private void release(Dictionary<string, ICacheObject> cache, string name)
	{
		ICacheObject cacheObject;
		if (cache.TryGetValue(name, out cacheObject) && cacheObject.RetainCount > 0)
		{
			cacheObject.RetainCount--;
		}
	}

	private void clean(Dictionary<string, ICacheObject> cache)
	{
		List<string> names = new List<string>();
		foreach (KeyValuePair<string, ICacheObject> pair in cache)
		{
			if (pair.Value.RetainCount <= 0 && !(cache == _packages && _constPackages.Contains(pair.Key)))
			{
				names.Add(pair.Key);
			}
		}
		foreach (string name in names)
		{
			cache[name].Unload();
			cache.Remove(name);
		}
	}
}
