/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// A skill level row with a level label and a description.
    /// </summary>
    public class UI_SkillInfoItemNode : GComponent
    {
        public GTextField m_levelText;
        public GTextField m_descText;
		public const string URL = "ui://xwtc9pn8rwqe1v";

		public static UI_SkillInfoItemNode CreateInstance()
		{
			return (UI_SkillInfoItemNode)UIPackage.CreateObject("Desc_EduHeroMonster","SkillInfoItemNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Only two children are bound, so extra widgets added after index 1 are ignored.
            m_levelText = (GTextField)GetChildAt(0);
            m_descText = (GTextField)GetChildAt(1);
        }
    }
}
