/*
 * A button with two controllers, IconStatus at controller index 0 and isAdd at index 1. It also
 * has an icon loader, its background image, an add image and an add label at child indices 0 to 3.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_UnitShowButton : GButton
	{
		public Controller m_IconStatus;
		public Controller m_isAdd;
		public GLoader m_icon;
		public GImage m_iconBg;
		public GImage m_addIcon;
		public GTextField m_addLabel;
		public const string URL = "ui://xm0bjz54eute7";

		public static UI_UnitShowButton CreateInstance()
		{
			return (UI_UnitShowButton)UIPackage.CreateObject("Desc_Icon", "UnitShowButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_IconStatus = GetControllerAt(0);
			m_isAdd = GetControllerAt(1);
			m_icon = (GLoader)GetChildAt(0);
			m_iconBg = (GImage)GetChildAt(1);
			m_addIcon = (GImage)GetChildAt(2);
			m_addLabel = (GTextField)GetChildAt(3);
		}
	}
}
