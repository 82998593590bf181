/*
 * Wraps the area map list component and binds its list and graph children to fields when FairyGUI
 * constructs it from package XML.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace AreaMapUI
{
    public class UI_AreaMapListNode : GComponent
    {
        public GList m_list;
        public GGraph m_n25;
        public const string URL = "ui://rmi7hyewxnagh";

        public static UI_AreaMapListNode CreateInstance()
        {
            return (UI_AreaMapListNode)UIPackage.CreateObject("AreaMapUI", "AreaMapListNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // The list is child 0 and the graph is child 1; reordering them in the package breaks
            // these casts.
            m_list = (GList)GetChildAt(0);
            m_n25 = (GGraph)GetChildAt(1);
        }
    }
}
