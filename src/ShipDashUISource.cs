/*
 * Registers the four packages used by the ship dash result window with CacheManager, marks itself
 * loaded and calls the callback right away. RemovePackage drops the same four packages when the
 * window is disposed.
 */
using FairyGUI;

using QuavoLin;

class ShipDashUISource : IUISource
{
	bool _loaded;

	public ShipDashUISource()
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
			return this._loaded;
		}
	}

	public void Load(UILoadCallback callback)
	{
		CacheManager.AddPackage("Desc_ShipDash", null);
		CacheManager.AddPackage("Desc_CommonDashAndFriend", null);
		CacheManager.AddPackage("Resource_ShipDash", null);
		CacheManager.AddPackage("Resource_Bmfont", null);
		this._loaded = true;
		callback();
	}

	public void RemovePackage()
	{
		CacheManager.RemovePackage("Desc_ShipDash");
		CacheManager.RemovePackage("Desc_CommonDashAndFriend");
		CacheManager.RemovePackage("Resource_ShipDash");
		CacheManager.RemovePackage("Resource_Bmfont");
	}
}
