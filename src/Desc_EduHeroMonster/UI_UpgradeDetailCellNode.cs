/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Binds one controller and two typed children: a UI_UpgradeDetailAttributeNode at 0 and a
    /// UI_UpgradeDetailSkillDescNode at 1.
    /// </summary>
    public class UI_UpgradeDetailCellNode : GComponent
    {
        public Controller m_status;
        public UI_UpgradeDetailAttributeNode m_attributeNode;
        public UI_UpgradeDetailSkillDescNode m_skillNode;
		public const string URL = "ui://xwtc9pn8n4nc28";

		public static UI_UpgradeDetailCellNode CreateInstance()
		{
			return (UI_UpgradeDetailCellNode)UIPackage.CreateObject("Desc_EduHeroMonster","UpgradeDetailCellNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            // Both children must be instances of their typed classes, or the casts throw and
            // m_skillNode stays unassigned.
            m_attributeNode = (UI_UpgradeDetailAttributeNode)GetChildAt(0);
            m_skillNode = (UI_UpgradeDetailSkillDescNode)GetChildAt(1);
        }
    }
}
