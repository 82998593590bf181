/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Holds the same four children as UI_UpgradeDetailAttributeNode, plus one controller. Here
    /// m_title is at 0 and m_icon at 1, the reverse of that class.
    /// </summary>
    public class UI_UpgradeAttributeInfoNode : GComponent
    {
        public Controller m_status;
        public GTextField m_title;
        public GLoader m_icon;
        public GTextField m_growthArrow;
		public GTextField m_countLabel;
		public const string URL = "ui://xwtc9pn8d8ja1y";

		public static UI_UpgradeAttributeInfoNode CreateInstance()
		{
			return (UI_UpgradeAttributeInfoNode)UIPackage.CreateObject("Desc_EduHeroMonster","UpgradeAttributeInfoNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // The controller index is independent of the child indices used below.
            m_status = GetControllerAt(0);
            // If the editor swapped the title and icon order to match
            // UI_UpgradeDetailAttributeNode, both casts would throw, because a GTextField is not a
            // GLoader.
            m_title = (GTextField)GetChildAt(0);
            m_icon = (GLoader)GetChildAt(1);
            m_growthArrow = (GTextField)GetChildAt(2);
            m_countLabel = (GTextField)GetChildAt(3);
        }
    }
}
