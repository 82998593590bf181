/*
 * Wraps the friend-request list panel. ConstructFromXML runs after FairyGUI has built the
 * children, then stores the GList at index 0 and a graph at index 1, so code can fill the list
 * without looking it up by name.
 */
namespace Desc_FriendRequest {
    public class UI_FriendRequestList : FairyGUI.GComponent {
        public FairyGUI.GList m_list;
        public FairyGUI.GGraph m_n10;
        public const string URL = "ui://mogyoxm4kj2ud";

        public UI_FriendRequestList() {
        }

        public static UI_FriendRequestList CreateInstance() {
            return (UI_FriendRequestList) FairyGUI.UIPackage.CreateObject("Desc_FriendRequest", "FriendRequestList");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);
            m_list = (FairyGUI.GList)GetChildAt(0);
            m_n10 = (FairyGUI.GGraph)GetChildAt(1);
        }
    }
}
