/*
 * Registers the Desc_GameOver classes with FairyGUI's object factory, so that creating any listed
 * package item yields that class instead of a plain GComponent. BindAll must run before any of
 * these components, or any component containing them, is created. Otherwise the typed casts in
 * CreateInstance and ConstructFromXML throw.
 */
using FairyGUI;
namespace Desc_GameOver
{
	public class Desc_GameOverBinder
	{
		public Desc_GameOverBinder ()
		{
		}
		public static void BindAll()
		{
			// This literal equals UI_GameOverDetailNode.URL, so that item is built as
			// GameOverDetailNode, not as UI_GameOverDetailNode.
			UIObjectFactory.SetPackageItemExtension("ui://xlf6vswhdo2h18",typeof(GameOverDetailNode));
			UIObjectFactory.SetPackageItemExtension("ui://xlf6vswhdo2h19",typeof(PVPGoldItemNode));
			UIObjectFactory.SetPackageItemExtension(UI_BounsDrtailsMainNode.URL,typeof(UI_BounsDrtailsMainNode));
			UIObjectFactory.SetPackageItemExtension(UI_GameOverPVENode.URL,typeof(UI_GameOverPVENode));
			UIObjectFactory.SetPackageItemExtension(UI_GameOverPVPNode.URL,typeof(UI_GameOverPVPNode));
			UIObjectFactory.SetPackageItemExtension(UI_PVPGetGoldNode.URL,typeof(UI_PVPGetGoldNode));
			UIObjectFactory.SetPackageItemExtension(UI_GameOverFriendsBossMainNode.URL,typeof(UI_GameOverFriendsBossMainNode));
			UIObjectFactory.SetPackageItemExtension(UI_GoldTransformNode.URL,typeof(UI_GoldTransformNode));
			UIObjectFactory.SetPackageItemExtension(UI_GoldTransformIconNode.URL,typeof(UI_GoldTransformIconNode));
			UIObjectFactory.SetPackageItemExtension(UI_BattleTeamGrowNode.URL,typeof(UI_BattleTeamGrowNode));
			UIObjectFactory.SetPackageItemExtension(UI_PVPBonusDetailsNode.URL,typeof(UI_PVPBonusDetailsNode));
			UIObjectFactory.SetPackageItemExtension(UI_PVPBonusItemNode.URL,typeof(UI_PVPBonusItemNode));
			UIObjectFactory.SetPackageItemExtension("ui://xlf6vswhmqs031",typeof(UI_PVPLoserNode));
			UIObjectFactory.SetPackageItemExtension(UI_GameOverFriendsBossNode.URL,typeof(UI_GameOverFriendsBossNode));
			// This literal equals UI_FriendsBossItemNode.URL, so that item maps to
			// FriendsBossItemNode.
			UIObjectFactory.SetPackageItemExtension("ui://xlf6vswhoob61g",typeof(FriendsBossItemNode));
			UIObjectFactory.SetPackageItemExtension(UI_FriendsHelpNode.URL,typeof(UI_FriendsHelpNode));
			UIObjectFactory.SetPackageItemExtension("ui://xlf6vswhtley30",typeof(UI_PVPResultsNode));
		}
	}
}
