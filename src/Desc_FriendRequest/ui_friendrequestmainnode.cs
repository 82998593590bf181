/*
 * Holds the body of the friend-request popup: a background, a child component for scrolling
 * content, and a title bar with a label and an icon. The fields are filled by child index in
 * ConstructFromXML, so they stay null until FairyGUI has built the component.
 */
namespace Desc_FriendRequest {
    public class UI_FriendRequestMainNode : FairyGUI.GComponent {
        public FairyGUI.GImage m_background;
        public FairyGUI.GComponent m_scrollNode;
        public FairyGUI.GComponent m_titleBackground;
        public FairyGUI.GTextField m_titleLabel;
        public FairyGUI.GImage m_titleIcon;
        public const string URL = "ui://mogyoxm4emofe";

        public UI_FriendRequestMainNode() {
        }

        public static UI_FriendRequestMainNode CreateInstance() {
            return (UI_FriendRequestMainNode) FairyGUI.UIPackage.CreateObject("Desc_FriendRequest", "FriendRequestMainNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);
            // Indices follow the package layout. Moving a child in the editor shifts them and
            // makes one of these casts throw.
            m_background = (FairyGUI.GImage)GetChildAt(0);
            m_scrollNode = (FairyGUI.GComponent)GetChildAt(1);
            m_titleBackground = (FairyGUI.GComponent)GetChildAt(2);
            m_titleLabel = (FairyGUI.GTextField)GetChildAt(3);
            m_titleIcon = (FairyGUI.GImage)GetChildAt(4);
        }
    }
}
