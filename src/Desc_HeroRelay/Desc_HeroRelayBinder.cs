/*
 * Registers the four hero-relay classes by URL with FairyGUI's object factory. All four must be
 * registered before any of these components, or their nested children, is created.
 */
namespace Desc_HeroRelay
{
    using FairyGUI;

    public class Desc_HeroRelayBinder
    {
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(UI_HeroRelayMainNode.URL, typeof(UI_HeroRelayMainNode));
            UIObjectFactory.SetPackageItemExtension(UI_CountdownBackground.URL, typeof(UI_CountdownBackground));
            UIObjectFactory.SetPackageItemExtension(UI_CountDownBar.URL, typeof(UI_CountDownBar));
            UIObjectFactory.SetPackageItemExtension(UI_HeroRelayNode.URL, typeof(UI_HeroRelayNode));
        }
    }
}
