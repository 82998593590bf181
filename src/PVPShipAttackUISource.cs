/*
 * Loads the ship battle and emotion UI packages, both the description and the resource package of
 * each, through `CacheManager` synchronously, marks itself loaded and calls back at once.
 * `RemovePackage` releases the same four packages.
 */
using FairyGUI;
using UnityEngine;
using QuavoLin;

internal class PVPShipAttackUISource : IUISource
{
	bool _loaded;

	public PVPShipAttackUISource()
	{
	}

	public string fileName { get;set;}
	public bool loaded { get { return _loaded; } }

	public void Load(UILoadCallback callback)
	{
		CacheManager.AddPackage("Desc_SpaceShipBattle", null);
		CacheManager.AddPackage("Desc_EmotionUI", null);

		CacheManager.AddPackage("Resource_SpaceShipBattle", null);
		CacheManager.AddPackage("Resource_EmotionUI", null);

		// The flag is set before the callback, so `loaded` already reads true inside it.
		_loaded = true;
		callback();
	}

	// 釋放空間
	public void RemovePackage()
	{
		CacheManager.RemovePackage("Desc_SpaceShipBattle");
		CacheManager.RemovePackage("Desc_EmotionUI");

		CacheManager.RemovePackage("Resource_SpaceShipBattle");
		CacheManager.RemovePackage("Resource_EmotionUI");
	}
}
