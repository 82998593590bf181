/*
 * Has the same field layout as UI_SelectAllButton but is bound to a different package item.
 * CreateInstance builds that item, and ConstructFromXML caches its first controller and two image
 * children.
 */
using FairyGUI;

namespace Desc_FacebookInvite
{
    public class UI_SelectFriendButton : GButton
    {
        public Controller m_button;
        public GImage m_background;
        public GImage m_pointIcon;

        public const string URL = "ui://hwv4xlj0igawh";

        public static UI_SelectFriendButton CreateInstance()
        {
            return (UI_SelectFriendButton)UIPackage.CreateObject("Desc_FacebookInvite", "SelectFriendButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Changing the item's controller or child order in the editor shifts these indexes and
            // can break the casts.
            m_button = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_pointIcon = (GImage)GetChildAt(1);
        }
    }
}
