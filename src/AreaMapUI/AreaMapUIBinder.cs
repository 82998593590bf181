/*
 * Maps six area-map package item URLs to their component classes, so FairyGUI creates those
 * classes when it builds the items.
 */
using FairyGUI;

namespace AreaMapUI
{
    public class AreaMapUIBinder
    {
        public AreaMapUIBinder()
        {
        }

        public static void BindAll()
        {
            // Must run before any of these items is created; an item built without its extension
            // is a plain component, and the cast in its CreateInstance fails.
            UIObjectFactory.SetPackageItemExtension(UI_AreaMapUnlockMain.URL, typeof(UI_AreaMapUnlockMain));
            UIObjectFactory.SetPackageItemExtension(UI_BossIconNode.URL, typeof(UI_BossIconNode));
            UIObjectFactory.SetPackageItemExtension(UI_RewardNode.URL, typeof(UI_RewardNode));
            UIObjectFactory.SetPackageItemExtension("ui://rmi7hyewxnage", typeof(UI_MapNodeInfoNode));
            UIObjectFactory.SetPackageItemExtension("ui://rmi7hyewxnagg", typeof(UI_AreaMapCellNode));
            UIObjectFactory.SetPackageItemExtension(UI_AreaMapListNode.URL, typeof(UI_AreaMapListNode));
        }
    }
}
