/*
 * Binds the teammates node's title text and list by child index from the FairyGUI package
 * component, and offers a factory that creates that component by package and name.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_FriendBoss
{
    public partial class UI_TeamMatesNode : GComponent
    {
        public GTextField m_teamMatesTitle;
        public GList m_list;
        public const string URL = "ui://0qndkxbikyzc1l";

        public static UI_TeamMatesNode CreateInstance()
        {
            return (UI_TeamMatesNode)UIPackage.CreateObject("Desc_FriendBoss", "TeamMatesNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_teamMatesTitle = (GTextField)GetChildAt(0);
            m_list = (GList)GetChildAt(1);
        }
    }
}
