/*
 * Typed view over FriendPopupNode: a tab controller, two tab buttons with their content nodes (a
 * UI_FriendNode and a UI_FriendBossNode), background images and a close button. Fields are bound
 * by child index in ConstructFromXML, so they are null until FairyGUI constructs the component.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendPopupNode : GComponent
    {
        public Controller m_tab;
        public GImage m_background;
        public GImage m_background1;
        public GButton m_friendBossTabButton;
        public GImage m_tabExtraBg;
        public GButton m_friendTabButton;
        public UI_FriendNode m_friendNode;
        public UI_FriendBossNode m_friendBossNode;
        public GButton m_closeButton;
        public const string URL = "ui://xxwn4js4eute3";

        public UI_FriendPopupNode() { }
        public static UI_FriendPopupNode CreateInstance()
        {
            // The cast succeeds only if the factory creates FriendPopupNode as this class, which
            // needs its package item extension registered with UIObjectFactory beforehand.
            return (UI_FriendPopupNode)UIPackage.CreateObject("Desc_Friend", "FriendPopupNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_tab = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_background1 = (GImage)GetChildAt(1);
            m_friendBossTabButton = (GButton)GetChildAt(2);
            m_tabExtraBg = (GImage)GetChildAt(3);
            m_friendTabButton = (GButton)GetChildAt(4);
            m_friendNode = (UI_FriendNode)GetChildAt(5);
            m_friendBossNode = (UI_FriendBossNode)GetChildAt(6);
            m_closeButton = (GButton)GetChildAt(7);
        }
    }
}
