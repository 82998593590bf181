/*
 * Registers classes for eight Desc_BattlePrepare package items with FairyGUI's UIObjectFactory, so
 * that creating any of those items, directly or as a nested child, builds the registered class
 * instead of a plain component.
 */
using FairyGUI;

namespace Desc_BattlePrepare
{
	public class Desc_BattlePrepareBinder
	{
		/// <summary>
		/// Call this before any of these items is created; the mapping applies only to objects
		/// built afterwards.
		/// </summary>
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension("ui://xw18hkfkeutec", typeof(BigTeamNode));
			UIObjectFactory.SetPackageItemExtension("ui://xw18hkfkeuteo", typeof(SmallTeamNode));
			UIObjectFactory.SetPackageItemExtension("ui://xw18hkfkhhww1v", typeof(TeamMainNode));
			UIObjectFactory.SetPackageItemExtension("ui://xw18hkfkhu522b", typeof(UI_FriendBattlePrepareMainNode));
			UIObjectFactory.SetPackageItemExtension("ui://xw18hkfkhu522c", typeof(FriendBossInfoNode));
			UIObjectFactory.SetPackageItemExtension("ui://xw18hkfkhu522d", typeof(UI_BigEnemyIconNode));
			UIObjectFactory.SetPackageItemExtension("ui://xw18hkfkkcdm1i", typeof(RewardIconNode));
			UIObjectFactory.SetPackageItemExtension("ui://xw18hkfkvpub18", typeof(UI_TeamAttributeNode));
		}
	}
}
