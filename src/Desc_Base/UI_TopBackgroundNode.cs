/*
 * Wraps the TopBackgroundNode component: after the base call, ConstructFromXML keeps controller
 * slot 0 as m_status and the first three children, all images, as m_background1, m_n14 and m_n15.
 * Controller and child slots are numbered separately, so both start at zero.
 */
namespace Desc_Base
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class UI_TopBackgroundNode : GComponent
    {
        public Controller m_status;
        public GImage m_background1;
        public GImage m_n14;
        public GImage m_n15;
        public const string URL = "ui://rism5asz745i9";

        public static UI_TopBackgroundNode CreateInstance()
        {
            return (UI_TopBackgroundNode)UIPackage.CreateObject("Desc_Base", "TopBackgroundNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.m_status = base.GetControllerAt(0);
            this.m_background1 = (GImage)base.GetChildAt(0);
            this.m_n14 = (GImage)base.GetChildAt(1);
            this.m_n15 = (GImage)base.GetChildAt(2);
        }
    }
}
