/*
 * Loads the two email UI packages synchronously, marks itself loaded and calls the callback at
 * once; RemovePackage unloads the same two packages.
 */
using UnityEngine;
using FairyGUI;

internal class EmailUISource : IUISource
{
    private bool _loaded;

    public EmailUISource() : base()
	{
    }

    public string fileName { get; set; }

    public bool loaded
    {
        get { return _loaded; }
    }

    public void Load(UILoadCallback callback)
    {
        CacheManager.AddPackage("Desc_EmailUI");
        CacheManager.AddPackage("Resource_EMail");
        this._loaded = true;
        callback();
    }

    public void RemovePackage()
    {
        CacheManager.RemovePackage("Desc_EmailUI");
        CacheManager.RemovePackage("Resource_EMail");
    }
}
