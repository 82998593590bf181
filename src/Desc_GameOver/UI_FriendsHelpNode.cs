/*
 * Wraps a single help button. UI_GameOverFriendsBossNode casts its child 10 to this type, so this
 * class must be registered for URL before that screen is created.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_GameOver
{
    public class UI_FriendsHelpNode : GComponent
    {
        public GButton m_helpButton;
        public const string URL = "ui://xlf6vswhoob61k";

        public UI_FriendsHelpNode()
        {
        }

        public static UI_FriendsHelpNode CreateInstance()
        {
            return (UI_FriendsHelpNode)UIPackage.CreateObject("Desc_GameOver", "FriendsHelpNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            m_helpButton = (GButton)GetChildAt(0);
        }
    }
}
