/*
 * Two battle helpers share this file. BattleAnimeManager hands out z-orders per parent key, so
 * images added through its addChild overloads stack in first-seen order. BattleCacheManager loads
 * Spine skeleton data for heroes, monsters, ships and bosses into a key-indexed cache and builds
 * SkeletonAnimation components from it. It reuses objects spawned by TrashMan and can wrap them in
 * a FairyGUI GGraph. Getters find only keys already loaded, unless their addSpineData flag is
 * true, and purgeSpineData releases every cached key from CacheManager.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Spine.Unity;

namespace GamePlay
{
	public class BattleAnimeManager
	{
		/// <summary>
		/// Per parent key, maps each image name to its z-order; the reserved "customZOrder" entry
		/// holds the last value handed out for that parent.
		/// </summary>
		private Dictionary<string, Dictionary<string, int>> _parameters;

		public BattleAnimeManager()
		{
			_parameters = new Dictionary<string, Dictionary<string, int>>();
		}

		/// <summary>
		/// Returns the remembered z-order for imageName, or assigns one two above the parent's
		/// last. Example: on a new parent the first image gets 0+2=2, the next distinct name 4, and
		/// asking again for the first still returns 2.
		/// </summary>
		public int getZOrder(string parentName, string imageName)
		{
			Dictionary<string, int> zOrders = null;
			if (!_parameters.TryGetValue(parentName, out zOrders))
			{
				zOrders = new Dictionary<string, int>();
				zOrders["customZOrder"] = 0;
				_parameters[parentName] = zOrders;
			}
			int zOrder;
			if (zOrders.TryGetValue(imageName, out zOrder))
			{
				return zOrder;
			}
			zOrder = zOrders["customZOrder"] + 2;
			zOrders["customZOrder"] = zOrder;
			zOrders[imageName] = zOrder;
			return zOrder;
		}

		/// <summary>
		/// Offsets an image's slot without recording the offset: with a stored 4, Ascending gives
		/// 6, Descending gives 2, any other result 4. A new image still gets its own slot allocated
		/// by getZOrder first.
		/// </summary>
		public int getTempZOrder(string parentName, string imageName, int result)
		{
			int zOrder = getZOrder(parentName, imageName);
			if (result == ComparisonResult.Ascending)
			{
				return zOrder + 2;
			}
			else if (result == ComparisonResult.Descending)
			{
				return zOrder - 2;
			}
			return zOrder;
		}

		/// <summary>
		/// These shorter overloads forward to the fuller ones with IC.NotFound in the last
		/// position; the overload taking an int zOrder uses child.title as the name.
		/// </summary>
		public void addChild(INode parent, INode child, string imageName)
		{
			addChild(parent, child, imageName, IC.NotFound);
		}

		public void addChild(INode parent, INode child, string name, string imageName)
		{
			addChild(parent, child, name, imageName, IC.NotFound);
		}

		public void addChild(INode parent, INode child, string imageName, int zOrder)
		{
			addChild(parent, child, child.title, imageName, zOrder);
		}

		/// <summary>
		/// With a non-null parent.title, a zOrder for which isNotFound() holds is replaced by
		/// getZOrder keyed on parent.zLayer rather than the title, so children under one zLayer
		/// share a counter. With a null title, an order and name are passed only when an explicit
		/// zOrder was given; otherwise addChild(child) is called alone.
		/// </summary>
		public void addChild(INode parent, INode child, string name, string imageName, int zOrder)
		{
			if (parent.title != null)
			{
				int childZOrder = zOrder;
				if (childZOrder.isNotFound())
				{
					childZOrder = getZOrder(parent.zLayer, imageName);
				}
				parent.addChild(child, childZOrder, name);
			}
			else
			{
				int childZOrder = zOrder;
				if (childZOrder.isNotFound())
				{
					parent.addChild(child);
				}
				else
				{
					parent.addChild(child, childZOrder, name);
				}
			}
		}
	}

	public class BattleCacheManager
	{
		/// <summary>
		/// Only non-null assets from CacheManager are stored, so a key whose load returned null is
		/// tried again on the next request.
		/// </summary>
		private Dictionary<string, SkeletonDataAsset> _cache;

		public BattleCacheManager()
		{
			_cache = new Dictionary<string, SkeletonDataAsset>();
		}

		/// <summary>
		/// Groups load in the order heroes, monsters, ships, bosses. Because cached keys are
		/// skipped, a key shared by several units is loaded once, at the scale of whichever group
		/// reached it first.
		/// </summary>
		public void loadSpineData(BattleData battleData)
		{
			loadHeroSpineData(battleData);
			loadMonsterSpineData(battleData);
			loadShipSpineData(battleData);
			loadBossSpineData(battleData);
		}

		/// <summary>
		/// 加载Sk文件。
		/// </summary>
		public void preloadHeroSpineData(BattleData battleData)
		{
			// Reads the raw hero config dictionaries instead of HeroData, takes each "scale"
			// without a fallback argument, and always builds a prefab; heroes with no "spine" list
			// are skipped.
			List<Dictionary<string, object>> heroConfigs = battleData.heroTeamData.heroConfigs;
			foreach (Dictionary<string, object> heroConfig in heroConfigs)
			{
				List<object> spineConfigs = heroConfig.listValue<string, object>("spine");
				if (spineConfigs == null)
				{
					continue;
				}
				foreach (Dictionary<string, object> spineConfig in spineConfigs)
				{
					string spineKey = spineConfig.stringValue<string, object>("key");
					float scale = spineConfig.floatValue<string, object>("scale");
					addSpineDataForKey(spineKey, scale, true);
				}
			}
		}

		public void loadHeroSpineData(BattleData battleData)
		{
			loadHeroSpineData(battleData.heroTeamData.teamData, battleData);
		}

		public void loadHeroSpineData(List<HeroData> teamData, BattleData battleData)
		{
			foreach (HeroData heroData in teamData)
			{
				loadHeroSpineDataByHeroData(heroData);
			}
		}

		/// <summary>
		/// Each spine entry overwrites heroData.skeletonScale, so after the loop it holds the last
		/// entry's scale.
		/// </summary>
		public void loadHeroSpineDataByHeroData(HeroData heroData)
		{
			List<object> spineConfigs = heroData.getOtherConfig("spine").toList();
			if (spineConfigs == null)
			{
				return;
			}
			foreach (Dictionary<string, object> spineConfig in spineConfigs)
			{
				string spineKey = spineConfig.stringValue<string, object>("key");
				heroData.skeletonScale = spineConfig.floatValue<string, object>("scale");
				addSpineDataForKey(spineKey, heroData.skeletonScale, true);
			}
		}

		/// <summary>
		/// First pass: for each monster config only the first element of its "spine" list is
		/// loaded, at the config's skeletonScale. Second pass: each unit with a qualityType loads
		/// the config list named by that type, using the config found through robotIndex.
		/// </summary>
		public void loadMonsterSpineData(BattleData battleData)
		{
			List<MonsterConfigData> monsterConfigs = battleData.monsterTeamData.monsterConfigs;
			foreach (MonsterConfigData monsterConfigData in monsterConfigs)
			{
				List<object> spineConfigs = monsterConfigData.getOtherConfig("spine").toList();
				if (spineConfigs == null)
				{
					continue;
				}
				addSpineData(spineConfigs[0].toList(), monsterConfigData.skeletonScale, true);
			}

			List<MonsterUnitData> monsterDatas = battleData.monsterTeamData.monsterDatas;
			foreach (MonsterUnitData monsterUnitData in monsterDatas)
			{
				if (monsterUnitData.qualityType == null)
				{
					continue;
				}
				MonsterConfigData monsterConfigData = battleData.monsterTeamData.getMonsterConfigDataForIndex(monsterUnitData.robotIndex);
				List<object> qualitySpines = monsterConfigData.getOtherConfig(monsterUnitData.qualityType).toList();
				if (qualitySpines == null)
				{
					continue;
				}
				addSpineData(qualitySpines, monsterConfigData.skeletonScale, true);
			}
		}

		public void loadShipSpineData(BattleData battleData)
		{
			List<ShipData> teamData = battleData.shipTeamData.teamData;
			foreach (ShipData shipData in teamData)
			{
				List<object> spineConfigs = shipData.getOtherConfig("spine").toList();
				if (spineConfigs == null)
				{
					continue;
				}
				// Ships pass 0.5 as the fallback scale for entries that carry no "scale" of their
				// own.
				addSpineData(spineConfigs, 0.5f, true);
			}
		}

		public void loadBossSpineData(BattleData battleData)
		{
			List<BossData> teamData = battleData.bossTeamData.getTeamData();
			foreach (BossData bossData in teamData)
			{
				List<object> spineConfigs = bossData.getOtherConfig("spine").toList();
				if (spineConfigs == null)
				{
					continue;
				}
				// Like monsters, bosses load only the first element of their "spine" list.
				List<object> spines = spineConfigs[0].toList();
				addSpineData(spines, bossData.skeletonScale, true);
			}
		}

		/// <summary>
		/// Each entry's "scale" is read with skeletonScale as the fallback before its key is
		/// loaded.
		/// </summary>
		public void addSpineData(List<object> spineConfigs, float skeletonScale = 0.5f, bool prefab = false)
		{
			foreach (Dictionary<string, object> spineConfig in spineConfigs)
			{
				string key = spineConfig.stringValue<string, object>("key");
				float scale = spineConfig.floatValue<string, object>("scale", skeletonScale);
				addSpineDataForKey(key, scale, prefab);
			}
		}

		public void addSpineDataForKey(string key, bool prefab = false)
		{
			addSpineDataForKey(key, 0.5f, prefab);
		}

		/// <summary>
		/// A cached key returns at once, so scale and prefab are ignored on repeat calls. With
		/// prefab true, a GameObject named after the key gets a SkeletonAnimation for the asset and
		/// is passed to Director.Instance.awakeTrashMan with 2.
		/// </summary>
		public void addSpineDataForKey(string key, float scale, bool prefab = false)
		{
			if (_cache.ContainsKey(key))
			{
				return;
			}

			SkeletonDataAsset skeletonDataAsset = CacheManager.AddSkeletonDataAsset(key, scale);
			if (skeletonDataAsset == null)
			{
				return;
			}
			_cache[key] = skeletonDataAsset;

			if (prefab)
			{
				GameObject gameObject = new GameObject(key);
				SkeletonAnimation skeletonAnimation = SkeletonRenderer.AddSpineComponent<SkeletonAnimation>(gameObject, skeletonDataAsset);
				Director.Instance.awakeTrashMan(skeletonAnimation.gameObject, 2);
			}
		}

		/// <summary>
		/// Removes each cached key from CacheManager, then drops the dictionary reference itself
		/// rather than clearing it.
		/// </summary>
		public void purgeSpineData()
		{
			foreach (var pair in _cache)
			{
				CacheManager.RemoveSkeletonDataAsset(pair.Key);
			}
			_cache = null;
		}

		/// <summary>
		/// With addSpineData true, a missing key is loaded first at scale 0.5 without a prefab; the
		/// callers below treat a null result as not found.
		/// </summary>
		public SkeletonDataAsset getSkeletonDataAssetForKey(string key, bool addSpineData = false)
		{
			if (addSpineData)
			{
				addSpineDataForKey(key);
			}
			return _cache.objectValue<string, SkeletonDataAsset>(key);
		}

		public SkeletonAnimation getSkeletonAnimationForKey(string key, GameObject gameObject, bool addSpineData = false)
		{
			return getSkeletonAnimationForKey<SkeletonAnimation>(key, gameObject, addSpineData);
		}

		/// <summary>
		/// Returns null for a null gameObject or an unavailable asset; otherwise attaches a new T
		/// to the given object.
		/// </summary>
		public T getSkeletonAnimationForKey<T>(string key, GameObject gameObject, bool addSpineData = false) where T : SkeletonAnimation
		{
			if (gameObject == null)
			{
				return null;
			}
			SkeletonDataAsset skeletonDataAsset = getSkeletonDataAssetForKey(key, addSpineData);
			if (skeletonDataAsset == null)
			{
				return null;
			}
			return SkeletonRenderer.AddSpineComponent<T>(gameObject, skeletonDataAsset);
		}

		public SkeletonAnimation getSkeletonAnimationForKey(string key, bool addSpineData = false)
		{
			return getSkeletonAnimationForKey<SkeletonAnimation>(key, key, addSpineData);
		}

		public T getSkeletonAnimationForKey<T>(string key, bool addSpineData = false) where T : SkeletonAnimation
		{
			return getSkeletonAnimationForKey<T>(key, key, addSpineData);
		}

		/// <summary>
		/// The TrashMan pool is tried first under trashKey, and that object's T is returned, which
		/// GetComponent leaves null if it has none. Only when nothing is spawned is a fresh
		/// GameObject named trashKey built with a new T. The key-only overloads above pass key as
		/// trashKey.
		/// </summary>
		public T getSkeletonAnimationForKey<T>(string key, string trashKey, bool addSpineData = false) where T : SkeletonAnimation
		{
			SkeletonDataAsset skeletonDataAsset = getSkeletonDataAssetForKey(key, addSpineData);
			if (skeletonDataAsset == null)
			{
				return null;
			}

			GameObject dummy = TrashMan.spawn(trashKey, default(Vector3), default(Quaternion));
			if (dummy != null)
			{
				return dummy.GetComponent<T>();
			}

			GameObject gameObject = new GameObject(trashKey);
			return SkeletonRenderer.AddSpineComponent<T>(gameObject, skeletonDataAsset);
		}

		public SkeletonAnimation getSkeletonAnimationGGraph(string key, bool addSpineData = false, GGraph graph = null)
		{
			return getSkeletonAnimationGGraph<SkeletonAnimation>(key, addSpineData, graph);
		}

		/// <summary>
		/// Creates a "graph" object through UIObjectFactory when none is given. The skeleton's
		/// GameObject is then wrapped in a GoWrapper so it renders inside FairyGUI, and its
		/// renderer takes NGraphics.sortingLayer so it sorts with the UI. If no animation is found,
		/// null is returned and a graph made here goes unused.
		/// </summary>
		public T getSkeletonAnimationGGraph<T>(string key, bool addSpineData = false, GGraph graph = null) where T : SkeletonAnimation
		{
			if (graph == null)
			{
				graph = UIObjectFactory.NewObject("graph").asGraph;
			}

			T skeletonAnimation = getSkeletonAnimationForKey<T>(key, addSpineData);
			if (skeletonAnimation == null)
			{
				return null;
			}
			graph.SetNativeObject(new GoWrapper(skeletonAnimation.gameObject));
			skeletonAnimation.meshRenderer.sortingLayerName = NGraphics.sortingLayer;
			skeletonAnimation.graph = graph;
			return skeletonAnimation;
		}
	}
}
