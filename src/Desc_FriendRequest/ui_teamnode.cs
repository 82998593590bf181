/*
 * One team slot in a request row, exposing its hero and monster buttons at children 0 and 1.
 * UI_FriendRequestCellNode holds three of these and casts its children 4 to 6 to this type.
 */
namespace Desc_FriendRequest {
    public class UI_TeamNode : FairyGUI.GComponent {
        public FairyGUI.GButton m_heroNode;
        public FairyGUI.GButton m_monsterNode;
        public const string URL = "ui://mogyoxm4q2ei5";

        public UI_TeamNode() {
        }

        public static UI_TeamNode CreateInstance() {
            return (UI_TeamNode) FairyGUI.UIPackage.CreateObject("Desc_FriendRequest", "TeamNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);
            m_heroNode = (FairyGUI.GButton)GetChildAt(0);
            m_monsterNode = (FairyGUI.GButton)GetChildAt(1);
        }
    }
}
