/*
 * Registers eight URL-to-class mappings for the Desc_SplitUI package with the FairyGUI object
 * factory, so items created afterwards are instances of these classes rather than plain
 * components.
 */
using FairyGUI;

namespace Desc_SplitUI
{
    public class Desc_SplitUIBinder
    {
        public Desc_SplitUIBinder() {
        }

        /// <summary>
        /// Call this before creating any of these items; objects made earlier keep the base type,
        /// and casts such as the one in UI_AlertTitleNode.CreateInstance then throw.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension("ui://smzg7y45beeo4", typeof(PopupMenu));
            UIObjectFactory.SetPackageItemExtension("ui://smzg7y45en4s1", typeof(UI_RibbonTitleNode));
            UIObjectFactory.SetPackageItemExtension("ui://smzg7y45fsxq2", typeof(UI_SpeechBubbleNode));
            UIObjectFactory.SetPackageItemExtension("ui://smzg7y45g4t32", typeof(UI_RewardRibbonNode));
            UIObjectFactory.SetPackageItemExtension("ui://smzg7y45rhd56", typeof(UI_AlertTitleNode));
            UIObjectFactory.SetPackageItemExtension("ui://smzg7y45ri7w5", typeof(UI_RewardRibbonNode1));
            UIObjectFactory.SetPackageItemExtension("ui://smzg7y45tley3", typeof(UI_SpeechBubbleTopNode));
            UIObjectFactory.SetPackageItemExtension("ui://smzg7y45w8hj0", typeof(UI_BannerComponent));
        }
    }
}
