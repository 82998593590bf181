/*
 * Registers ten FairyGUI package item URLs with the classes created for them, given as literal URL
 * strings rather than URL constants.
 */
using FairyGUI;

namespace Desc_FacebookInvite
{
	public class Desc_FacebookInviteBinder
	{
		public Desc_FacebookInviteBinder()
		{
		}

		public static void BindAll()
		{
			// Each string has to equal an item URL in the loaded package exactly, because the
			// factory looks up extensions by URL; a string that matches no item leaves its type
			// unused.
			UIObjectFactory.SetPackageItemExtension("ui://hwv4xlj0igawh", typeof(UI_SelectFriendButton));
			UIObjectFactory.SetPackageItemExtension("ui://hwv4xlj0nmyue", typeof(UI_ClearButton));
			UIObjectFactory.SetPackageItemExtension("ui://hwv4xlj0nmyuf", typeof(UI_SendButton));
			UIObjectFactory.SetPackageItemExtension("ui://hwv4xlj0nmyug", typeof(UI_FacebookFriendShow));
			UIObjectFactory.SetPackageItemExtension("ui://hwv4xlj0q7vu5", typeof(UI_FacebookSendInvitation));
			UIObjectFactory.SetPackageItemExtension("ui://hwv4xlj0q7vu7", typeof(UI_SelectAllButton));
			UIObjectFactory.SetPackageItemExtension("ui://hwv4xlj0q7vu8", typeof(UI_FacebookSelectAll));
			UIObjectFactory.SetPackageItemExtension("ui://hwv4xlj0q7vu9", typeof(UI_FacebookSearch));
			UIObjectFactory.SetPackageItemExtension("ui://hwv4xlj0q7vub", typeof(UI_FacebookFriendItem));
			UIObjectFactory.SetPackageItemExtension("ui://hwv4xlj0q7vuc", typeof(UI_FacebookNoFriend));
		}
	}
}
