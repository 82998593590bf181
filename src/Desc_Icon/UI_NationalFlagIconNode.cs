/*
 * A button exposing an icon loader, a selection image and a title text by child order. m_Icon is a
 * field of its own, separate from the icon property every GObject inherits.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_NationalFlagIconNode : GButton
	{
		public GLoader m_Icon;
		public GImage m_selectIcon;
		public GTextField m_title;
		public const string URL = "ui://xm0bjz54px48g";

		public static UI_NationalFlagIconNode CreateInstance()
		{
			return (UI_NationalFlagIconNode)UIPackage.CreateObject("Desc_Icon", "NationalFlagIconNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_Icon = (GLoader)GetChildAt(0);
			m_selectIcon = (GImage)GetChildAt(1);
			m_title = (GTextField)GetChildAt(2);
		}
	}
}
