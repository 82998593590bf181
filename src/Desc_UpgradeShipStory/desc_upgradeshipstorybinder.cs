/*
 * Registers two URL-to-type mappings for the Desc_UpgradeShipStory package so that later creations
 * of those items produce the mapped classes; call this before creating them.
 */
using FairyGUI;

namespace Desc_UpgradeShipStory
{
    public class Desc_UpgradeShipStoryBinder
    {
        public Desc_UpgradeShipStoryBinder() {
        }

        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension("ui://9r267ux59pke2", typeof(UI_StoryNpcNode));
            UIObjectFactory.SetPackageItemExtension("ui://9r267ux5f0hy0", typeof(UI_UpgradeShipStoryMain));
        }
    }
}
