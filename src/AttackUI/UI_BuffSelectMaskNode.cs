/*
 * Wraps a single graph child, bound as m_iconGraph after base construction; no other children are
 * bound here.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace AttackUI
{
    public class UI_BuffSelectMaskNode : GComponent
    {
        public GGraph m_iconGraph;
        public const string URL = "ui://x4mpde7cpodc5a";

        public static UI_BuffSelectMaskNode CreateInstance()
        {
            return (UI_BuffSelectMaskNode)UIPackage.CreateObject("AttackUI", "BuffSelectMaskNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_iconGraph = (GGraph)GetChildAt(0);
        }
    }
}
