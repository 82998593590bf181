/*
 * Adds four UI packages synchronously in Load, flags itself loaded and calls the callback straight
 * away; RemovePackage unloads the same four.
 */
using UnityEngine;
using FairyGUI;

internal class FacebookGiftUISource : IUISource
{
    private bool _loaded;

    public FacebookGiftUISource() : base()
    {
    }

    public string fileName { get; set; }

    public bool loaded
    {
        get { return _loaded; }
    }

    public void Load(UILoadCallback callback)
    {
        CacheManager.AddPackage("Resource_FacebookGift");
        CacheManager.AddPackage("Resource_CommonFriend");
        CacheManager.AddPackage("Desc_CommonFriend");
        CacheManager.AddPackage("Desc_FacebookGift");
        // The flag is set only after all four packages are added, and RemovePackage leaves it set.
        this._loaded = true;
        callback();
    }

    public void RemovePackage()
    {
        CacheManager.RemovePackage("Resource_FacebookGift");
        CacheManager.RemovePackage("Resource_CommonFriend");
        CacheManager.RemovePackage("Desc_CommonFriend");
        CacheManager.RemovePackage("Desc_FacebookGift");
    }
}
