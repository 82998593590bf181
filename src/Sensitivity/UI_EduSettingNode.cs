using FairyGUI;
using FairyGUI.Utils;

namespace Sensitivity
{
    /// <summary>
    /// Typed view over EduSettingNode, a settings screen with a close button. It binds backgrounds,
    /// a top component, title and tip text fields, and a UI_SettingNode panel, reading each by
    /// child index after the base class builds them.
    /// </summary>
    public class UI_EduSettingNode : GComponent
    {
        public GImage m_EduSettingBackground;
        public GComponent m_topNode;
        public GButton m_closeButton;
        public GImage m_textBackground1;
        public GImage m_textBackground2;
        public GTextField m_bottomTitle;
        public GTextField m_controlTip;
        public UI_SettingNode m_settingNode;
        public const string URL = "ui://m1ppnz1hcv0m1f";

        public static UI_EduSettingNode CreateInstance()
        {
            // Valid once BindAll has registered this class and UI_SettingNode.
            return (UI_EduSettingNode)UIPackage.CreateObject("Sensitivity", "EduSettingNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Must precede the lookups, which read children created here.
            base.ConstructFromXML(xml);

            // Indices 0 to 7 follow the package's display order.
            m_EduSettingBackground = (GImage)this.GetChildAt(0);
            m_topNode = (GComponent)this.GetChildAt(1);
            m_closeButton = (GButton)this.GetChildAt(2);
            m_textBackground1 = (GImage)this.GetChildAt(3);
            m_textBackground2 = (GImage)this.GetChildAt(4);
            m_bottomTitle = (GTextField)this.GetChildAt(5);
            m_controlTip = (GTextField)this.GetChildAt(6);
            // Child 7 must have been built as UI_SettingNode, whose class is registered by a
            // literal URL in SensitivityBinder.
            m_settingNode = (UI_SettingNode)this.GetChildAt(7);
        }
    }
}
