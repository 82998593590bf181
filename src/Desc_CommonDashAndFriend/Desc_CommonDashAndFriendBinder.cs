/*
 * Registers this package's item URLs with FairyGUI's UIObjectFactory, so that components built
 * from those items become the matching C# classes instead of plain components. BindAll has to run
 * before any of these items is created.
 */
using FairyGUI;

namespace Desc_CommonDashAndFriend
{
	public class Desc_CommonDashAndFriendBinder
	{
		
		public Desc_CommonDashAndFriendBinder()
		{
		}
		
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(UI_DashSubRewardNode.URL, typeof(UI_DashSubRewardNode));
			UIObjectFactory.SetPackageItemExtension("ui://iysasm1imo9y2", typeof(UI_GameJionButton));
			// This literal equals UI_DashRewardMaskNode.URL, so that item is built as
			// DashRewardMaskNode.
			UIObjectFactory.SetPackageItemExtension("ui://iysasm1iovq57", typeof(DashRewardMaskNode));
			UIObjectFactory.SetPackageItemExtension(UI_DashEndCellNode.URL, typeof(UI_DashEndCellNode));
			UIObjectFactory.SetPackageItemExtension(UI_DashEndItemNode.URL, typeof(UI_DashEndItemNode));
			UIObjectFactory.SetPackageItemExtension(UI_DashEndNullNode.URL, typeof(UI_DashEndNullNode));
			UIObjectFactory.SetPackageItemExtension(UI_DashEndNullNode2.URL, typeof(UI_DashEndNullNode2));
			UIObjectFactory.SetPackageItemExtension(UI_FriendBossTabButton.URL, typeof(UI_FriendBossTabButton));
			UIObjectFactory.SetPackageItemExtension(UI_DashRewardCellNode.URL, typeof(UI_DashRewardCellNode));
		}
	}
}
