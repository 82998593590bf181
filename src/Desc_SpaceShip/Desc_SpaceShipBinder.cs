/*
 * Registers the Desc_SpaceShip package items with FairyGUI's UIObjectFactory. When the package
 * then builds one of these items, through CreateObject or as a child of another component, it
 * creates the mapped C# type instead of a plain GComponent or GButton. BindAll holds no state, but
 * it must run before any of these items is created. Objects built earlier keep their default type,
 * and the typed casts in the UI_ classes then fail.
 */
using FairyGUI;

namespace Desc_SpaceShip
{
    public class Desc_SpaceShipBinder
    {
        /// <summary>
        /// Each call maps one package item URL to one type, so calling BindAll again re-registers
        /// the same mappings.
        /// </summary>
        public static void BindAll()
        {
            // Several entries map a UI_ class's URL to a differently named type, ShipAbilityItem
            // here. For those items the package creates that type, and the UI_ class's own
            // CreateInstance cast succeeds only if that type is assignable to it.
            UIObjectFactory.SetPackageItemExtension(UI_ShipAbilityItem.URL, typeof(ShipAbilityItem));
            UIObjectFactory.SetPackageItemExtension(UI_ShipAbilityNode.URL, typeof(UI_ShipAbilityNode));
            UIObjectFactory.SetPackageItemExtension(UI_ShipPaFullLevelAbilityButton.URL, typeof(ShipPaFullLevelAbilityButton));
            // Entries given as string literals must match the package item URLs exactly. A literal
            // that matches no item leaves the intended item unregistered.
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18weute0", typeof(SpaceShipNode));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18weute3", typeof(SpaceShipPartIconNode));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18weute6", typeof(SpaceShipPartListNode));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18weuteb", typeof(SpaceShipPartNode));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18weutec", typeof(SpaceShipPartUpgradeProgressNode));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18weutei", typeof(UI_SpaceShipPopupNode));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18wf7kyo", typeof(UI_SpaceShipProductionPopupNode));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18whotgy", typeof(UI_SpaceShipLockNode));
            // Entries that reference a class's URL constant stay in step with that class if the
            // constant changes, unlike the literal entries.
            UIObjectFactory.SetPackageItemExtension(UI_SpaceShipAbilityIconNode.URL, typeof(SpaceShipAbilityIconNode));
            UIObjectFactory.SetPackageItemExtension(UI_ShipPartMaxLevelRewardIconNode.URL, typeof(UI_ShipPartMaxLevelRewardIconNode));
            UIObjectFactory.SetPackageItemExtension(UI_SocialUpgradeButton.URL, typeof(UI_SocialUpgradeButton));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18wizpp1x", typeof(UI_SpaceShipRewardListNode));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18wkf7i1d", typeof(UI_SpaceShipRewardPopupNode));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18wkf7i1e", typeof(UI_SpaceShipRewardNode));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18wkf7i1i", typeof(SpaceShipSideButton));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18wkf7i1k", typeof(SpaceShipRewardCellNode));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18wkf7i1l", typeof(UI_SpaceShipRewardButton));
            // Here the URL and the type belong to the same class, so
            // UI_RewardCellNode.CreateInstance gets exactly its own type back.
            UIObjectFactory.SetPackageItemExtension(UI_RewardCellNode.URL, typeof(UI_RewardCellNode));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18wn2fw1y", typeof(UI_SpaceShipEvolveSaNode));
            UIObjectFactory.SetPackageItemExtension(UI_NewProductionPopupNode.URL, typeof(UI_NewProductionPopupNode));
            UIObjectFactory.SetPackageItemExtension(UI_NewProductionNode.URL, typeof(NewProductionNode));
            UIObjectFactory.SetPackageItemExtension(UI_NewGrabProductionButton.URL, typeof(UI_NewGrabProductionButton));
            UIObjectFactory.SetPackageItemExtension(UI_NewShipInfoNode.URL, typeof(NewShipInfoNode));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18wqaunq", typeof(SpaceShipProductionNode));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18wrcla1p", typeof(SpaceShipEvolveNode));
            UIObjectFactory.SetPackageItemExtension(UI_SpaceShipAbilityInfoNode.URL, typeof(SpaceShipAbilityInfoNode));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18wsz971v", typeof(SpaceShipPartInfoNode));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18wt8jd17", typeof(SpaceShipFixButton));
            UIObjectFactory.SetPackageItemExtension("ui://xkglr18wt8lh1n", typeof(UI_SpaceShipLockRewardNode));
        }
    }
}
