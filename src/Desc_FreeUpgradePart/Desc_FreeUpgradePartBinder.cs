/*
 * Maps the two Desc_FreeUpgradePart package URLs to their generated classes in the FairyGUI object
 * factory.
 */
using FairyGUI;

namespace Desc_FreeUpgradePart
{
    public class Desc_FreeUpgradePartBinder
    {
        public Desc_FreeUpgradePartBinder()
        {
        }

        /// <summary>
        /// Call this before creating these components, because items built earlier keep their base
        /// type.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(UI_BindAndInviteNode.URL, typeof(UI_BindAndInviteNode));
            UIObjectFactory.SetPackageItemExtension(UI_BindAndInvitePopupNode.URL, typeof(UI_BindAndInvitePopupNode));
        }
    }
}
