/*
 * Load adds the Desc_TestUI package to CacheManager without waiting, sets loaded and calls the
 * callback at once. RemovePackage removes the package again.
 */
using FairyGUI;
using QuavoLin;

class TestUISource : IUISource
{
	bool _loaded;
	public TestUISource ()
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
