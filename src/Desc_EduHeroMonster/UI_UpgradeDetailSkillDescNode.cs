/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Same two-field layout as UI_SkillInfoItemNode: a level text at child 0 and a description
    /// text at child 1. UI_UpgradeDetailCellNode uses it as m_skillNode.
    /// </summary>
    public class UI_UpgradeDetailSkillDescNode : GComponent
    {
        public GTextField m_levelText;
        public GTextField m_descText;
		public const string URL = "ui://xwtc9pn8t3as3n";

		public static UI_UpgradeDetailSkillDescNode CreateInstance()
		{
			return (UI_UpgradeDetailSkillDescNode)UIPackage.CreateObject("Desc_EduHeroMonster","UpgradeDetailSkillDescNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Both children are GTextFields, so swapping them in the package would pass the casts
            // and bind the fields the wrong way round.
            m_levelText = (GTextField)GetChildAt(0);
            m_descText = (GTextField)GetChildAt(1);
        }
    }
}
