/*
 * Keeps per-name caches of asset bundles, fonts, Spine skeleton data, textures and sprites. A
 * missing entry is loaded through FileUtils, the Spine helper, the FairyGUI package or
 * CacheManager, and later calls return the cached object. The dictionaries are created in OnInit,
 * which the SingletonData base constructor runs, so every public method depends on Instance having
 * been taken. Remove methods unload the underlying Unity asset before dropping the key, and
 * battleClear only releases sprites and their textures.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;
using UnityEngine;

public class CacheUtils : SingletonData<CacheUtils>
{
	/// <summary>
	/// Names starting with this prefix are treated as FairyGUI package URLs rather than file names,
	/// both when sprites are built and when they are released.
	/// </summary>
	internal static string URL_PREFIX = "ui://";

	private Dictionary<string, AssetBundle> _assetBundles;

	private Dictionary<string, Font> _fonts;

	private Dictionary<string, SkeletonDataAsset> _skeletonCache;

	/// <summary>
	/// Skeleton data built at runtime is kept apart from the prebuilt assets because
	/// removeSkeletonDataAsset releases the two kinds differently.
	/// </summary>
	private Dictionary<string, SkeletonDataAsset> _runtimeSkeletonCache;

	private Dictionary<string, Texture2D> _textures;

	private Dictionary<string, Sprite> _sprites;

	public static readonly Vector2 SpineScale = new Vector2(4f, 4f);

	public CacheUtils()
	{
	}

	private void OnInitAssetBundle()
	{
		_assetBundles = new Dictionary<string, AssetBundle>();
	}

	public AssetBundle AddAssetBundle(string name)
	{
		AssetBundle bundle = null;
		if (_assetBundles.TryGetValue(name, out bundle))
		{
			return bundle;
		}
		// Only the name handed to FileUtils is lowercased; the cache key keeps the caller's
		// casing.
		bundle = FileUtils.Instance.LoadBundleFromFile(name.ToLower());
		_assetBundles.Add(name, bundle);
		return bundle;
	}

	public void RemoveAssetBundle(string name)
	{
		AssetBundle bundle = null;
		if (_assetBundles.TryGetValue(name, out bundle))
		{
			// Unload(false) frees the bundle but leaves assets already loaded from it alive.
			bundle.Unload(false);
			_assetBundles.Remove(name);
		}
	}

	private void assetBundleClear()
	{
		_assetBundles.Clear();
	}

	private void OnInitFont()
	{
		_fonts = new Dictionary<string, Font>();
	}

	public Font getFontData(string prefix)
	{
		if (prefix == null)
		{
			return null;
		}
		Font cachedFont;
		if (_fonts.TryGetValue(prefix, out cachedFont))
		{
			return cachedFont;
		}
		Font font = FileUtils.Instance.LoadFromFile<Font>(prefix);
		_fonts[prefix] = font;
		return font;
	}

	private void fontClear()
	{
		_fonts.Clear();
	}

	private void OnInitSpine()
	{
		_skeletonCache = new Dictionary<string, SkeletonDataAsset>();
		_runtimeSkeletonCache = new Dictionary<string, SkeletonDataAsset>();
	}

	public SkeletonDataAsset addSkeletonDataAsset(string name, float scale = 0.01f, bool runtime = false)
	{
		SkeletonDataAsset skeletonDataAsset = null;
		// The runtime flag picks which of the two caches is searched and filled, so the same name
		// can sit in both.
		Dictionary<string, SkeletonDataAsset> cache = (!runtime) ? _skeletonCache : _runtimeSkeletonCache;
		if (cache.TryGetValue(name, out skeletonDataAsset))
		{
			return skeletonDataAsset;
		}
		skeletonDataAsset = SkeletonAnimation_Static.getSkeletonDataAsset(name, scale, runtime);
		// A failed load is not cached, so the next call tries again.
		if (skeletonDataAsset != null)
		{
			cache.Add(name, skeletonDataAsset);
		}
		return skeletonDataAsset;
	}

	public void removeSkeletonDataAsset(string name, bool runtime = false)
	{
		SkeletonDataAsset skeletonDataAsset = null;
		Dictionary<string, SkeletonDataAsset> cache = (!runtime) ? _skeletonCache : _runtimeSkeletonCache;
		if (cache.TryGetValue(name, out skeletonDataAsset))
		{
			// Runtime data is released piece by piece, by unloading each atlas text file and the
			// skeleton JSON, while prebuilt data is unloaded as one asset.
			if (runtime)
			{
				if (skeletonDataAsset.atlasAssets != null)
				{
					for (int i = 0; i < skeletonDataAsset.atlasAssets.Length; i++)
					{
						AtlasAsset atlasAsset = skeletonDataAsset.atlasAssets[i];
						if (atlasAsset.atlasFile != null)
						{
							Resources.UnloadAsset(atlasAsset.atlasFile);
						}
					}
				}
				if (skeletonDataAsset.skeletonJSON != null)
				{
					Resources.UnloadAsset(skeletonDataAsset.skeletonJSON);
				}
			}
			else
			{
				Resources.UnloadAsset(skeletonDataAsset);
			}
			cache.Remove(name);
		}
	}

	private void spineClear()
	{
		Debug.Log("spineClear.spineCache" + _skeletonCache.Count);
	}

	private void OnInitTexture()
	{
		_textures = new Dictionary<string, Texture2D>();
		_sprites = new Dictionary<string, Sprite>();
	}

	public Sprite AddSprite(string name, Vector2 pivot, string bundleName = null)
	{
		// The key joins the name, an ampersand and the pivot's text form, so the same image with
		// two different pivots becomes two separate sprites.
		string key = string.Format("{0}&{1}", name, pivot.ToString());
		Sprite sprite;
		if (_sprites.TryGetValue(key, out sprite))
		{
			return sprite;
		}
		if (name.StartsWith(URL_PREFIX))
		{
			NTexture nTexture = UIPackage.GetItemAssetByURL(name) as NTexture;
			Texture2D texture2D = nTexture.nativeTexture as Texture2D;
			Rect uvRect = nTexture.uvRect;
			// FairyGUI gives uvRect in 0..1 texture space, but Sprite.Create needs pixels, so each
			// component is scaled; e.g. x 0.25 on a 1024-wide atlas becomes 256.
			uvRect.x *= texture2D.width;
			uvRect.y *= texture2D.height;
			uvRect.width *= texture2D.width;
			uvRect.height *= texture2D.height;
			// Pixels-per-unit is Director's scale, so sprites line up with the battle camera's
			// world units.
			sprite = Sprite.Create(texture2D, uvRect, pivot, Director.Instance.scale);
		}
		else
		{
			Texture2D fileTexture = CacheManager.AddTexture(name, bundleName);
			sprite = Sprite.Create(fileTexture, new Rect(0f, 0f, fileTexture.width, fileTexture.height), pivot, Director.Instance.scale);
		}
		_sprites[key] = sprite;
		return sprite;
	}

	public void RemoveSprite(string name, Vector2 pivot)
	{
		string key = string.Format("{0}&{1}", name, pivot.ToString());
		Sprite sprite;
		if (_sprites.TryGetValue(key, out sprite))
		{
			// Textures for package URLs were not loaded through CacheManager, so only file-based
			// sprites release their texture.
			if (!name.StartsWith(URL_PREFIX))
			{
				CacheManager.RemoveTexture(name);
			}
			_sprites.Remove(key);
		}
	}

	public Texture2D AddTexture(string name, string bundleName = null)
	{
		Texture2D cachedTexture;
		if (_textures.TryGetValue(name, out cachedTexture))
		{
			return cachedTexture;
		}
		Texture2D texture2D = null;
		if (bundleName == null)
		{
			texture2D = FileUtils.Instance.LoadFromFile<Texture2D>(name);
		}
		else
		{
			texture2D = FileUtils.Instance.LoadFromFile<Texture2D>(name);
		}
		// A missing file returns null without caching, so a later call can retry.
		if (texture2D == null)
		{
			return null;
		}
		_textures[name] = texture2D;
		return texture2D;
	}

	public void RemoveTexture(string name)
	{
		Texture2D texture;
		if (_textures.TryGetValue(name, out texture))
		{
			Resources.UnloadAsset(texture);
			_textures.Remove(name);
		}
	}

	private void ClearSprites()
	{
		foreach (KeyValuePair<string, Sprite> sprite in _sprites)
		{
			// The sprite name is recovered as the text before the first '&' of the key built in
			// AddSprite.
			string[] keyParts = sprite.Key.Split('&');
			string spriteName = keyParts[0];
			if (!spriteName.StartsWith(URL_PREFIX))
			{
				CacheManager.RemoveTexture(spriteName);
			}
		}
		_sprites.Clear();
	}

	protected override void OnInit()
	{
		OnInitTexture();
		OnInitSpine();
		OnInitFont();
		OnInitAssetBundle();
	}

	public void battleClear()
	{
		// Only sprites are cleared here; bundles, fonts and skeleton data stay cached.
		ClearSprites();
	}
}
