/*
 * Binds the AreaUnlockPopupNode item. After base construction, ConstructFromXML stores a
 * background graph, a nested UI_AreaUnlockMainNode and a screen button at child indexes 0, 1 and
 * 2.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_AreaUnlockPopupNode : GComponent
    {
        public GGraph m_background;
        public UI_AreaUnlockMainNode m_node;
        public GButton m_screenButton;
        public const string URL = "ui://xdp1cklcnvvq2y";

        public static UI_AreaUnlockPopupNode CreateInstance()
        {
            return (UI_AreaUnlockPopupNode)UIPackage.CreateObject("Desc_AreaMap", "AreaUnlockPopupNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GGraph)GetChildAt(0);
            // This cast passes only if the child is built as UI_AreaUnlockMainNode, whose own
            // fields are already set by then.
            m_node = (UI_AreaUnlockMainNode)GetChildAt(1);
            m_screenButton = (GButton)GetChildAt(2);
        }
    }
}
