/*
 * Registers three UI packages with CacheManager, marks itself loaded and calls the callback at
 * once; RemovePackage unregisters the same three packages when the owner releases them.
 */
using FairyGUI;
using FairyGUI.Utils;

class HeroRelayUISource : IUISource
{
	bool _loaded;

	public HeroRelayUISource ()
	{
	}

	public string fileName {
		get;
		set;
	}

	public bool loaded {
		get {
			return _loaded;
		}
	}

	public void Load (UILoadCallback callback)
	{
		CacheManager.AddPackage ("Desc_HeroRelay");
		CacheManager.AddPackage ("Resource_HeroRelay");
		CacheManager.AddPackage ("Desc_Ads");
		_loaded = true;
		callback ();
	}

	public void RemovePackage ()
	{
		CacheManager.RemovePackage ("Desc_HeroRelay");
		CacheManager.RemovePackage ("Resource_HeroRelay");
		CacheManager.RemovePackage ("Desc_Ads");
	}
}
