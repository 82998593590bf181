/*
 * Adds the battle revenge package on Load, marks itself loaded and calls back at once;
 * RemovePackage removes that package.
 */
using FairyGUI;

internal class BattleRevengeUISource : IUISource
{
    private bool _loaded;
    
    public string fileName { get; set; }
    
    public bool loaded { get { return _loaded; } }
    
    public void Load(UILoadCallback callback)
    {
        CacheManager.AddPackage("Desc_BattleRevenge", null);
        _loaded = true;
        callback();
    }
    
    public void RemovePackage()
    {
        CacheManager.RemovePackage("Desc_BattleRevenge");
    }
}
