/*
 * Typed wrapper for a component with one text child, cached from child index 0 after the base
 * construction so that code can set the message shown when there are no friends.
 */
using FairyGUI;

namespace Desc_FacebookInvite
{
    public class UI_FacebookNoFriend : GComponent
    {
        public GTextField m_noFriendsInfoLabel;

        public const string URL = "ui://hwv4xlj0q7vuc";

        public static UI_FacebookNoFriend CreateInstance()
        {
            return (UI_FacebookNoFriend)UIPackage.CreateObject("Desc_FacebookInvite", "FacebookNoFriend");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_noFriendsInfoLabel = (GTextField)GetChildAt(0);
        }
    }
}
