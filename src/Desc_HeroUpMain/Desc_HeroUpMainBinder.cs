/*
 * Registers the five hero-upgrade classes by URL. UI_HeroUpMainNode is registered last; that order
 * is fine because each call only records a mapping, and all of them must finish before any of
 * these components is created.
 */
namespace Desc_HeroUpMain
{
    using FairyGUI;

    public class Desc_HeroUpMainBinder
    {
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(UI_HeroUpNode.URL, typeof(UI_HeroUpNode));
            UIObjectFactory.SetPackageItemExtension(UI_HeroUpUnlockNode.URL, typeof(UI_HeroUpUnlockNode));
            UIObjectFactory.SetPackageItemExtension(UI_HeroUpGradeNode.URL, typeof(UI_HeroUpGradeNode));
            UIObjectFactory.SetPackageItemExtension(UI_HeroUpForHero.URL, typeof(UI_HeroUpForHero));
            UIObjectFactory.SetPackageItemExtension(UI_HeroUpMainNode.URL, typeof(UI_HeroUpMainNode));
        }
    }
}
