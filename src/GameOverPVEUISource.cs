using FairyGUI;

/// <summary>
/// PVE结算界面的资源包加载.
/// </summary>
internal class GameOverPVEUISource : IUISource
{
    /// <summary>
    /// Loaded.
    /// </summary>
    private bool _loaded;

    /// <summary>
    /// Gets or sets the name of the file.
    /// </summary>
    /// <value>The name of the file.</value>
    public string fileName { get; set; }

    /// <summary>
    /// Gets a value indicating whether this <see cref="GameOverPVEUISource"/> loaded.
    /// </summary>
    /// <value><c>true</c> if loaded; otherwise, <c>false</c>.</value>
    public bool loaded
    {
        get
        {
            return this._loaded;
        }
    }

    /// <summary>
    /// Load the specified callback.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void Load(UILoadCallback callback)
    {
        // 加载缓存库
        CacheManager.AddPackage("Desc_GameOver", null);
        CacheManager.AddPackage("Resource_GameOver", null);
        CacheManager.AddPackage("Resource_Bmfont", null);

        // The package loading is synchronous, so loaded is set and the callback runs before Load
        // returns.
        this._loaded = true;
        callback();
    }

    /// <summary>
    /// Removes the package.
    /// </summary>
    public void RemovePackage()
    {
		CacheManager.RemovePackage("Resource_Bmfont");
        CacheManager.RemovePackage("Desc_GameOver");
        CacheManager.RemovePackage("Resource_GameOver");
    }
}
