/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Same field set as UI_UpgradeAttributeInfoNode but a different order: the GLoader is child 0
    /// and the title child 1. UI_UpgradeDetailCellNode holds it as m_attributeNode.
    /// </summary>
    public class UI_UpgradeDetailAttributeNode : GComponent
    {
        public Controller m_status;
        public GLoader m_icon;
        public GTextField m_title;
        public GTextField m_growthArrow;
		public GTextField m_countLabel;
		public const string URL = "ui://xwtc9pn8t3as3m";

		public static UI_UpgradeDetailAttributeNode CreateInstance()
		{
			return (UI_UpgradeDetailAttributeNode)UIPackage.CreateObject("Desc_EduHeroMonster","UpgradeDetailAttributeNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            // GetChildAt(0) must return a GLoader here; a GTextField at 0 makes the cast throw.
            m_icon = (GLoader)GetChildAt(0);
            m_title = (GTextField)GetChildAt(1);
            // Two GTextFields at 2 and 3 share a type, so swapping them would not be caught by the
            // casts.
            m_growthArrow = (GTextField)GetChildAt(2);
            m_countLabel = (GTextField)GetChildAt(3);
        }
    }
}
