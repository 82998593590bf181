/*
 * Registers twelve FairyGUI package item URLs with the classes that UIObjectFactory instantiates
 * for them. BindAll has to run before any of these items is created; otherwise they are built
 * without these extension classes.
 */
using FairyGUI;

namespace Desc_FacebookGift
{
	public class Desc_FacebookGiftBinder
	{
		public Desc_FacebookGiftBinder()
		{
		}

		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(UI_BindFacebookNode.URL, typeof(UI_BindFacebookNode));
			UIObjectFactory.SetPackageItemExtension(UI_InviteNode.URL, typeof(UI_InviteNode));
			// ClaimedButton here, and InviteFriendCellNode below, are registered in place of their
			// UI_ counterparts, so those two items are created as these types.
			UIObjectFactory.SetPackageItemExtension(UI_ClaimedButton.URL, typeof(ClaimedButton));
			UIObjectFactory.SetPackageItemExtension(UI_FacebookItemNode.URL, typeof(UI_FacebookItemNode));
			UIObjectFactory.SetPackageItemExtension(UI_FacebookGiftPopupNode.URL, typeof(UI_FacebookGiftPopupNode));
			UIObjectFactory.SetPackageItemExtension(UI_InviteFriendCellNode.URL, typeof(InviteFriendCellNode));
			UIObjectFactory.SetPackageItemExtension(UI_InviteRewardButton.URL, typeof(UI_InviteRewardButton));
			UIObjectFactory.SetPackageItemExtension(UI_InviteFriendPopupNode.URL, typeof(UI_InviteFriendPopupNode));
			UIObjectFactory.SetPackageItemExtension(UI_FreeGiftCellNode.URL, typeof(UI_FreeGiftCellNode));
			UIObjectFactory.SetPackageItemExtension(UI_FacebookLikeMainNode.URL, typeof(UI_FacebookLikeMainNode));
			UIObjectFactory.SetPackageItemExtension(UI_FacebookLikeNode.URL, typeof(UI_FacebookLikeNode));
			UIObjectFactory.SetPackageItemExtension(UI_FacebookLikeItemNode.URL, typeof(UI_FacebookLikeItemNode));
		}
	}
}
