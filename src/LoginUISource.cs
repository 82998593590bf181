/*
 * Registers the two login packages with CacheManager, marks itself loaded and calls back at once;
 * RemovePackage removes both again.
 */
using FairyGUI;

class LoginUISource : IUISource
{
    private bool _loaded;
    public string fileName
    {
        get; set;
    }

    public bool loaded
    {
        get { return _loaded; }
    }

    public void Load(UILoadCallback callback)
	{
		CacheManager.AddPackage("Resource_Login", null);
		CacheManager.AddPackage("Desc_Login", null);
		_loaded = true;
		callback();
	}

	public void RemovePackage()
	{
		CacheManager.RemovePackage("Resource_Login");
		CacheManager.RemovePackage("Desc_Login");
	}
}
