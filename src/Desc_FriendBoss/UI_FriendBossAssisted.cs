/*
 * Typed view over the assisted panel: status and hadGrad controllers, the assistedMe list, an info
 * label, a grab button of type UI_MultifunctionBigButton and a graph, each bound by index.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_FriendBoss
{
    public class UI_FriendBossAssisted : GComponent
    {
        public Controller m_status;
        public Controller m_hadGrad;
        public GList m_assistedMeList;
        public GTextField m_assistedInfoLabel;
        public UI_MultifunctionBigButton m_grabButton;
        public GGraph m_n27;
        public const string URL = "ui://0qndkxbi11td429";

        public UI_FriendBossAssisted() { }
        public static UI_FriendBossAssisted CreateInstance()
        {
            return (UI_FriendBossAssisted)UIPackage.CreateObject("Desc_FriendBoss", "FriendBossAssisted");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            // Controller indices 0 and 1 come from the component's controller list, not its
            // children, so they do not clash with GetChildAt(0) and GetChildAt(1).
            m_hadGrad = GetControllerAt(1);
            m_assistedMeList = (GList)GetChildAt(0);
            m_assistedInfoLabel = (GTextField)GetChildAt(1);
            m_grabButton = (UI_MultifunctionBigButton)GetChildAt(2);
            m_n27 = (GGraph)GetChildAt(3);
        }
    }
}
