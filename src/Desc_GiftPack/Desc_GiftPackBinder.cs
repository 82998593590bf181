/*
 * Registers the five gift-pack classes by URL with FairyGUI's object factory; it must run before
 * any of them is created, even as a nested child, or the typed casts fail.
 */
namespace Desc_GiftPack
{
    using FairyGUI;

    public class Desc_GiftPackBinder
    {
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(UI_GiftPackMainNode.URL, typeof(UI_GiftPackMainNode));
            UIObjectFactory.SetPackageItemExtension(UI_ItemNode.URL, typeof(UI_ItemNode));
            UIObjectFactory.SetPackageItemExtension(UI_BuyButton.URL, typeof(UI_BuyButton));
            UIObjectFactory.SetPackageItemExtension(UI_GiftTabButton.URL, typeof(UI_GiftTabButton));
            UIObjectFactory.SetPackageItemExtension(UI_GiftPackNode.URL, typeof(UI_GiftPackNode));
        }
    }
}
