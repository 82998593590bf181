/*
 * Popup shell that pairs the friend-request main node at child 0 with a close button at child 1.
 * The cast at index 0 needs UI_FriendRequestMainNode registered as that child's extension, or it
 * throws.
 */
namespace Desc_FriendRequest {
    public class UI_FriendRequestPopupNode : FairyGUI.GComponent {
        public UI_FriendRequestMainNode m_node;
        public FairyGUI.GButton m_closeButton;
        public const string URL = "ui://mogyoxm4q2ei2";

        public UI_FriendRequestPopupNode() {
        }

        public static UI_FriendRequestPopupNode CreateInstance() {
            return (UI_FriendRequestPopupNode) FairyGUI.UIPackage.CreateObject("Desc_FriendRequest", "FriendRequestPopupNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);
            m_node = (UI_FriendRequestMainNode)GetChildAt(0);
            m_closeButton = (FairyGUI.GButton)GetChildAt(1);
        }
    }
}
