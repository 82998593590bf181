/*
 * Maps the URLs of three PVP game-over package items to their classes in FairyGUI's object
 * factory, so creating those items yields these subclasses.
 */
namespace Desc_GameOver
{
    using FairyGUI;

    public class Desc_GameOverBinder
    {
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(UI_PVPGoldItemNode.URL, typeof(UI_PVPGoldItemNode));
            UIObjectFactory.SetPackageItemExtension(UI_PVPLoserNode.URL, typeof(UI_PVPLoserNode));
            UIObjectFactory.SetPackageItemExtension(UI_PVPResultsNode.URL, typeof(UI_PVPResultsNode));
        }
    }
}
