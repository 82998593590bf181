/*
 * Binds one row of the friend-request list. Once FairyGUI has built the component from its package
 * XML, ConstructFromXML stores two controllers and eleven children in typed fields, read by index.
 * Callers can then set the avatar, name, three team slots and the confirm and cancel buttons
 * directly. CreateInstance builds a new row from the package and component name.
 */
namespace Desc_FriendRequest {
    public class UI_FriendRequestCellNode : FairyGUI.GComponent {
        public FairyGUI.Controller m_hasNew;
        public FairyGUI.Controller m_status;
        public FairyGUI.GImage m_background;
        public FairyGUI.GButton m_avatarNode;
        public FairyGUI.GTextField m_nameLabel;
        public FairyGUI.GComponent m_newIcon;
        public UI_TeamNode m_team1;
        public UI_TeamNode m_team2;
        public UI_TeamNode m_team3;
        public UI_RequestConfirmButton m_confirmButton;
        public UI_RequestCancelButton m_cancelButton;
        public FairyGUI.GImage m_labelBg;
        public FairyGUI.GTextField m_helpLabel;
        public const string URL = "ui://mogyoxm4q2ei4";

        public UI_FriendRequestCellNode() {
        }

        public static UI_FriendRequestCellNode CreateInstance() {
            // The cast succeeds only if this class was registered as the extension for URL before
            // the call. Otherwise FairyGUI builds a plain GComponent and the cast throws.
            return (UI_FriendRequestCellNode) FairyGUI.UIPackage.CreateObject("Desc_FriendRequest", "FriendRequestCellNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);
            // Controllers are numbered separately from children, so controller 0 and GetChildAt(0)
            // are different objects.
            m_hasNew = GetControllerAt(0);
            m_status = GetControllerAt(1);
            m_background = (FairyGUI.GImage)GetChildAt(0);
            m_avatarNode = (FairyGUI.GButton)GetChildAt(1);
            m_nameLabel = (FairyGUI.GTextField)GetChildAt(2);
            m_newIcon = (FairyGUI.GComponent)GetChildAt(3);
            m_team1 = (UI_TeamNode)GetChildAt(4);
            m_team2 = (UI_TeamNode)GetChildAt(5);
            m_team3 = (UI_TeamNode)GetChildAt(6);
            m_confirmButton = (UI_RequestConfirmButton)GetChildAt(7);
            m_cancelButton = (UI_RequestCancelButton)GetChildAt(8);
            m_labelBg = (FairyGUI.GImage)GetChildAt(9);
            m_helpLabel = (FairyGUI.GTextField)GetChildAt(10);
        }
    }
}
