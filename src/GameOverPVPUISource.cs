using FairyGUI;

/// <summary>
/// PVP结算界面的资源包加载.
/// </summary>
internal class GameOverPVPUISource : IUISource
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
    /// Gets a value indicating whether this <see cref="GameOverPVPUISource"/> loaded.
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
        //加载缓存库
        CacheManager.AddPackage("Desc_GameOver", null);
        CacheManager.AddPackage("Desc_EmotionUI", null);
        CacheManager.AddPackage("Resource_GameOver", null);
        CacheManager.AddPackage("Resource_EmotionUI", null);
        CacheManager.AddPackage("Resource_PVPGameOverUI", null);
        CacheManager.AddPackage("Resource_Bmfont", null);

        // The loaded flag is set once here and never cleared by RemovePackage, so after unloading
        // it still reads true.
        this._loaded = true;
        callback();
    }

    /// <summary>
    /// Removes the package.
    /// </summary>
    public void RemovePackage()
    {
        //卸载缓存库
        CacheManager.RemovePackage("Desc_GameOver");
        CacheManager.RemovePackage("Desc_EmotionUI");
        CacheManager.RemovePackage("Resource_GameOver");
        CacheManager.RemovePackage("Resource_EmotionUI");
        CacheManager.RemovePackage("Resource_PVPGameOverUI");
        CacheManager.RemovePackage("Resource_Bmfont");
    }
}
