/*
 * Loads the two fosterage UI packages, sets the loaded flag and calls the callback at once;
 * RemovePackage unloads the same two. Each fosterage window creates its own instance and removes
 * its packages in Dispose.
 */
using FairyGUI;

class FosterageUISource : IUISource
{
    private bool _loaded;

    public FosterageUISource()
    {
    }

    public string fileName { get; set; }

    public bool loaded
    {
        get { return _loaded; }
    }

    public void Load(UILoadCallback callback)
    {
        CacheManager.AddPackage("Resource_Fosterage", null);
        CacheManager.AddPackage("Desc_Fosterage", null);
        _loaded = true;
        callback();
    }

    public void RemovePackage()
    {
        CacheManager.RemovePackage("Resource_Fosterage");
        CacheManager.RemovePackage("Desc_Fosterage");
    }
}
