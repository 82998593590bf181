/*
 * Registers Desc_Friend package items with the FairyGUI object factory so that the package creates
 * each one as the class given here. Some entries take a generated class's URL constant but map it
 * to a different type, such as FriendListNode for UI_FriendListNode.URL, and others pass the URL
 * as a string literal. BindAll has to run before any of these items are created, because objects
 * made earlier keep whatever type they were built with.
 */
using FairyGUI;

namespace Desc_Friend
{
    public class Desc_FriendBinder
    {
        public Desc_FriendBinder()
        {
        }

        /// <summary>
        /// Static and stateless, and the constructor above does nothing, so no instance is needed.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(UI_FriendListNode.URL, typeof(FriendListNode));
            UIObjectFactory.SetPackageItemExtension(UI_FriendListCellNode.URL, typeof(FriendListCellNode));
            UIObjectFactory.SetPackageItemExtension(UI_FriendClaimButton.URL, typeof(UI_FriendClaimButton));
            // Literal URLs are matched as exact strings, so they have to equal the package item
            // addresses character for character.
            UIObjectFactory.SetPackageItemExtension("ui://xxwn4js47oqae", typeof(UI_FriendSubTabButton));
            UIObjectFactory.SetPackageItemExtension("ui://xxwn4js47oqaf", typeof(FriendNode));
            UIObjectFactory.SetPackageItemExtension("ui://xxwn4js47oqag", typeof(FriendRequestNode));
            UIObjectFactory.SetPackageItemExtension("ui://xxwn4js48fd5q", typeof(FriendSearchCellNode));
            UIObjectFactory.SetPackageItemExtension("ui://xxwn4js4eute3", typeof(UI_FriendPopupNode));
            UIObjectFactory.SetPackageItemExtension("ui://xxwn4js4g9xll", typeof(FriendRequestCellNode));
            UIObjectFactory.SetPackageItemExtension(UI_FriendAddNode.URL, typeof(FriendAddNode));
            UIObjectFactory.SetPackageItemExtension("ui://xxwn4js4i1m9u", typeof(FriendSearchNode));
            UIObjectFactory.SetPackageItemExtension(UI_FriendBossNode.URL, typeof(FriendBossNode));
            UIObjectFactory.SetPackageItemExtension(UI_FriendBossMessageNode.URL, typeof(FriendBossMessageNode));
            UIObjectFactory.SetPackageItemExtension(UI_FriendBossMessageCellNode.URL, typeof(FriendBossMessageCellNode));
            UIObjectFactory.SetPackageItemExtension(UI_FriendBossInfoNode.URL, typeof(UI_FriendBossInfoNode));
            UIObjectFactory.SetPackageItemExtension(UI_FriendBossMessageListNode.URL, typeof(UI_FriendBossMessageListNode));
            UIObjectFactory.SetPackageItemExtension("ui://xxwn4js4omhg1f", typeof(UI_FriendMaskListNode));
            UIObjectFactory.SetPackageItemExtension("ui://xxwn4js4omhg1g", typeof(UI_FriendRequestListNode));
            UIObjectFactory.SetPackageItemExtension("ui://xxwn4js4p48q17", typeof(UI_FriendSettingButton));
            UIObjectFactory.SetPackageItemExtension(UI_FriendDonateButton.URL, typeof(UI_FriendDonateButton));
        }
    }
}
