/*
 * Load registers the Desc_TestUI package with CacheManager, marks it loaded and calls the callback
 * at once. RemovePackage unregisters the package.
 */
using FairyGUI;
using QuavoLin;

class TestMainUISource : IUISource
{
	bool _loaded;
	public TestMainUISource ()
	{
	}

	#region IUISource implementation

	public string fileName{ get; set;}

	public bool loaded { get { return _loaded; } }

	public void Load (UILoadCallback callback)
	{
		CacheManager.AddPackage ("Desc_TestUI", null);
		_loaded = true;
		callback ();

	}

	public void RemovePackage ()
	{
		CacheManager.RemovePackage ("Desc_TestUI");
	}
	#endregion
}
