/*
 * Adds both gift pack resource and description packages to the cache, marks itself loaded and
 * calls back at once; RemovePackage drops both.
 */
using FairyGUI;

internal class GiftPackUISource : IUISource
{
    private bool _loaded;

    public string fileName { get; set; }

    public bool loaded => _loaded;

    public void Load(UILoadCallback callback)
    {
        CacheManager.AddPackage("Resource_GiftPack", null);
        CacheManager.AddPackage("Desc_GiftPack", null);
        _loaded = true;
        callback();
    }

    public void RemovePackage()
    {
        CacheManager.RemovePackage("Resource_GiftPack");
        CacheManager.RemovePackage("Desc_GiftPack");
    }
}
