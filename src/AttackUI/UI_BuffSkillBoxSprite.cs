/*
 * Wraps the buff skill box and binds its background image, name label and energy label by index
 * after the base class builds the children from XML.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace AttackUI
{
    public class UI_BuffSkillBoxSprite : GComponent
    {
        public GImage m_bg;

        public GTextField m_nameLabel;

        public GTextField m_energyLabel;
        public const string URL = "ui://x4mpde7cq9864n";

        public static UI_BuffSkillBoxSprite CreateInstance()
        {
            return (UI_BuffSkillBoxSprite)UIPackage.CreateObject("AttackUI", "BuffSkillBoxSprite");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_bg = (GImage)GetChildAt(0);
            m_nameLabel = (GTextField)GetChildAt(1);
            m_energyLabel = (GTextField)GetChildAt(2);
        }
    }
}
