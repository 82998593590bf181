/*
 * Registers the fourteen Desc_PvpBattleMainPrepare classes with UIObjectFactory so FairyGUI builds
 * them instead of plain components or buttons.
 */
namespace Desc_PvpBattleMainPrepare
{
	using FairyGUI;

	public class Desc_PvpBattleMainPrepareBinder
	{
		/// <summary>
		/// Must run before any of these components is created. BigTeamNode casts its children to
		/// ReplaceButton, CancelButton and TeamAttributeNode, and PVPBattlePrepareMainNode casts to
		/// GoButton and VSItemNode, so a missing entry makes those casts throw.
		/// </summary>
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(UI_GoButton.URL, typeof(UI_GoButton));
			UIObjectFactory.SetPackageItemExtension(UI_PVPRewardComponent.URL, typeof(UI_PVPRewardComponent));
			UIObjectFactory.SetPackageItemExtension(UI_RewardIconNode.URL, typeof(UI_RewardIconNode));
			UIObjectFactory.SetPackageItemExtension(UI_PVPRewardItemNode.URL, typeof(UI_PVPRewardItemNode));
			UIObjectFactory.SetPackageItemExtension(UI_PVPRewardMainNode.URL, typeof(UI_PVPRewardMainNode));
			UIObjectFactory.SetPackageItemExtension(UI_BigTeamNode.URL, typeof(UI_BigTeamNode));
			UIObjectFactory.SetPackageItemExtension(UI_ReplaceButton.URL, typeof(UI_ReplaceButton));
			UIObjectFactory.SetPackageItemExtension(UI_CancelButton.URL, typeof(UI_CancelButton));
			UIObjectFactory.SetPackageItemExtension(UI_TeamAttributeNode.URL, typeof(UI_TeamAttributeNode));
			UIObjectFactory.SetPackageItemExtension(UI_SmallTeamNode.URL, typeof(UI_SmallTeamNode));
			UIObjectFactory.SetPackageItemExtension(UI_TeamUnitIconButton.URL, typeof(UI_TeamUnitIconButton));
			UIObjectFactory.SetPackageItemExtension(UI_TeamSmallMainNode.URL, typeof(UI_TeamSmallMainNode));
			UIObjectFactory.SetPackageItemExtension(UI_PVPBattlePrepareMainNode.URL, typeof(UI_PVPBattlePrepareMainNode));
			UIObjectFactory.SetPackageItemExtension(UI_VSItemNode.URL, typeof(UI_VSItemNode));
		}
	}
}
