/*
 * Registers the two FriendsProgressBar item URLs, so FairyGUI builds those items as the classes
 * below; call BindAll before creating either item.
 */
using FairyGUI;

namespace Desc_CommonFriend
{
	public class Desc_CommonFriendBinder
	{
		
		public Desc_CommonFriendBinder()
		{
		}
		
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(UI_FriendsProgressBar.URL, typeof(UI_FriendsProgressBar));
			UIObjectFactory.SetPackageItemExtension(UI_FriendsProgressBarNode.URL, typeof(UI_FriendsProgressBarNode));
		}
	}
}
