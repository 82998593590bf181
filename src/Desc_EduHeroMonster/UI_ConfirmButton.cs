/*
 * Wraps the ConfirmButton item as a GButton with a status controller, a background, text fields, a
 * resource icon loader and a count label, all found by index.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
	public class UI_ConfirmButton : GButton
	{
		public Controller m_status;
		public GImage m_background;
		public GTextField m_title;
		public GTextField m_titleText;
		public GLoader m_resourceIcon;
		public GTextField m_countLabel;
		public const string URL = "ui://xwtc9pn8ft3e47";

		public static UI_ConfirmButton CreateInstance()
		{
			return (UI_ConfirmButton)UIPackage.CreateObject("Desc_EduHeroMonster", "ConfirmButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			// m_title and m_titleText are distinct text fields at indexes 1 and 2.
			m_title = (GTextField)GetChildAt(1);
			m_titleText = (GTextField)GetChildAt(2);
			m_resourceIcon = (GLoader)GetChildAt(3);
			m_countLabel = (GTextField)GetChildAt(4);
		}
	}
}
