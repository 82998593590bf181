/*
 * Registers items of the Desc_FriendRequest package against C# classes, so that FairyGUI
 * instantiates those classes whenever it builds the items.
 */
using FairyGUI;

namespace Desc_FriendRequest
{
    public class Desc_FriendRequestBinder
    {
        /// <summary>
        /// This must run before any of these items is created, whether through CreateInstance or as
        /// a child of another component. Items built earlier come out as plain base types, and the
        /// typed casts on them fail.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension("ui://mogyoxm4emofe", typeof(UI_FriendRequestMainNode));
            UIObjectFactory.SetPackageItemExtension("ui://mogyoxm4kj2ud", typeof(UI_FriendRequestList));
            UIObjectFactory.SetPackageItemExtension("ui://mogyoxm4q2ei2", typeof(UI_FriendRequestPopupNode));
            // Some entries pass a class's URL constant and others a literal. A literal that
            // differs from the item's address attaches the class to a different item.
            UIObjectFactory.SetPackageItemExtension(UI_FriendRequestBenefitNode.URL, typeof(UI_FriendRequestBenefitNode));
            UIObjectFactory.SetPackageItemExtension("ui://mogyoxm4q2ei4", typeof(FriendRequestCellNode));
            UIObjectFactory.SetPackageItemExtension("ui://mogyoxm4q2ei5", typeof(TeamNode));
            UIObjectFactory.SetPackageItemExtension("ui://mogyoxm4q2ei6", typeof(UI_RequestConfirmButton));
            UIObjectFactory.SetPackageItemExtension("ui://mogyoxm4q2ei7", typeof(UI_RequestCancelButton));
            UIObjectFactory.SetPackageItemExtension(UI_ArrowButton.URL, typeof(UI_ArrowButton));
        }
    }
}
