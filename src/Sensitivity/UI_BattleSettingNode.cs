using FairyGUI;
using FairyGUI.Utils;

namespace Sensitivity
{
    /// <summary>
    /// Typed view over BattleSettingNode. It binds three background images, a resume button, an end
    /// button, a title text field and a settings panel by child index. The resume button, end
    /// button and settings panel are the custom subclasses registered by SensitivityBinder.
    /// </summary>
    public class UI_BattleSettingNode : GComponent
    {
        public GImage m_battleBackground;
        public GImage m_textBackground1;
        public GImage m_textBackground2;
        public UI_ResumeButton m_resumeButton;
        public UI_EndButton m_endButton;
        public GTextField m_title;
        public UI_SettingNode m_settingNode;
        public const string URL = "ui://m1ppnz1hcv0m1c";

        public static UI_BattleSettingNode CreateInstance()
        {
            // Works only after SensitivityBinder.BindAll has registered this class and its three
            // typed children.
            return (UI_BattleSettingNode)UIPackage.CreateObject("Sensitivity", "BattleSettingNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Builds the seven children read below.
            base.ConstructFromXML(xml);

            m_battleBackground = (GImage)this.GetChildAt(0);
            m_textBackground1 = (GImage)this.GetChildAt(1);
            m_textBackground2 = (GImage)this.GetChildAt(2);
            // UI_ResumeButton and UI_SettingNode are registered by literal URL, so a mismatch
            // there makes these casts throw.
            m_resumeButton = (UI_ResumeButton)this.GetChildAt(3);
            m_endButton = (UI_EndButton)this.GetChildAt(4);
            m_title = (GTextField)this.GetChildAt(5);
            // The settings panel is the last child, at index 6.
            m_settingNode = (UI_SettingNode)this.GetChildAt(6);
        }
    }
}
