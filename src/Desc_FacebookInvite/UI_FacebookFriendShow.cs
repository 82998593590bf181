/*
 * Wraps the friend list area of the invite panel in a typed class. CreateInstance builds it from
 * the package. After the base XML construction, a status controller, the list, the empty-list
 * text, and a search icon, label and group are cached by their child index.
 */
using FairyGUI;

namespace Desc_FacebookInvite
{
    public class UI_FacebookFriendShow : GComponent
    {
        public Controller m_FriendStatus;
        public GList m_haveFriend;
        public GTextField m_noFriend;
        public GImage m_searchIcon;
        public GTextField m_searchLabel;
        public GGroup m_searchNoFriend;

        public const string URL = "ui://hwv4xlj0nmyug";

        public static UI_FacebookFriendShow CreateInstance()
        {
            return (UI_FacebookFriendShow)UIPackage.CreateObject("Desc_FacebookInvite", "FacebookFriendShow");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // This is the component's only cached controller, taken at index 0.
            m_FriendStatus = GetControllerAt(0);
            m_haveFriend = (GList)GetChildAt(0);
            m_noFriend = (GTextField)GetChildAt(1);
            m_searchIcon = (GImage)GetChildAt(2);
            m_searchLabel = (GTextField)GetChildAt(3);
            // The highest index used is 4, so the item needs at least five children in exactly
            // this order and with these types.
            m_searchNoFriend = (GGroup)GetChildAt(4);
        }
    }
}
