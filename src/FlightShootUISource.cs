/*
 * Loads the five UI packages the flight-shoot windows need and reports completion synchronously by
 * calling the callback at once. RemovePackage releases the same five packages. Each flight-shoot
 * window creates its own instance and removes its packages in Dispose.
 */
using FairyGUI;

class FlightShootUISource : IUISource
{
    private bool _loaded;

    public FlightShootUISource()
    {
    }

    public string fileName { get; set; }

    public bool loaded
    {
        get { return _loaded; }
    }

    public void Load(UILoadCallback callback)
    {
        CacheManager.AddPackage("FlightShootUI", null);
        CacheManager.AddPackage("Desc_CommonDashAndFriend", null);
        CacheManager.AddPackage("Resource_RankSplitUI", null);
        CacheManager.AddPackage("Resource_ShipDash", null);
        CacheManager.AddPackage("Resource_Bmfont", null);
        // The flag is set before the callback, so code run inside the callback already sees loaded
        // as true.
        _loaded = true;
        callback();
    }

    public void RemovePackage()
    {
        CacheManager.RemovePackage("FlightShootUI");
        CacheManager.RemovePackage("Desc_CommonDashAndFriend");
        CacheManager.RemovePackage("Resource_RankSplitUI");
        CacheManager.RemovePackage("Resource_ShipDash");
        CacheManager.RemovePackage("Resource_Bmfont");
    }
}
