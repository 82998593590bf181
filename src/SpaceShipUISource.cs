/*
 * Load registers the Resource_SpaceShip, Desc_SpaceShip and Desc_Ads packages with CacheManager,
 * marks the source loaded and calls back synchronously. RemovePackage releases the same three
 * packages.
 */
using FairyGUI;

using QuavoLin;

internal class SpaceShipUISource : IUISource
{
	bool _loaded;
	public SpaceShipUISource()
	{
	}

	public string fileName 
	{
		get;
		set;
	}

	public bool loaded 
	{
		get
		{
			return _loaded;
		}
	}

	public void Load(UILoadCallback callback)
	{

		CacheManager.AddPackage ("Resource_SpaceShip");

		CacheManager.AddPackage ("Desc_SpaceShip");

		CacheManager.AddPackage ("Desc_Ads");

		this._loaded=true;
		callback();
	}

	public void RemovePackage()
	{
		CacheManager.RemovePackage ("Resource_SpaceShip");

		CacheManager.RemovePackage ("Desc_SpaceShip");

		CacheManager.RemovePackage ("Desc_Ads");

	}

}
