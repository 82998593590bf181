/*
 * Registers UI_LoadingNode as the class FairyGUI creates for the loading node package item.
 */
using FairyGUI;

namespace AppLoading
{
    public class AppLoadingBinder
    {
        public AppLoadingBinder()
        {
        }

        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(UI_LoadingNode.URL, typeof(UI_LoadingNode));
        }
    }
}
