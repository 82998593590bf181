/*
 * Top-level UserSetNameMain component. Its only child is the UI_UserSetInfoNode panel, kept in
 * m_userNode, and callers reach the panel's controls through that field.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_UserSetName
{
    public class UI_UserSetNameMain : GComponent
    {
        public UI_UserSetInfoNode m_userNode;
        public const string URL = "ui://s7euywh8gpv40";

        public static UI_UserSetNameMain CreateInstance()
        {
            return (UI_UserSetNameMain)UIPackage.CreateObject("Desc_UserSetName", "UserSetNameMain");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Child 0 must be built as UI_UserSetInfoNode, which requires BindAll to have
            // registered that class.
            m_userNode = (UI_UserSetInfoNode)this.GetChildAt(0);
        }
    }
}
