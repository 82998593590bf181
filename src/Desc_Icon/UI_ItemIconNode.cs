/*
 * A label whose background and icon are both loaders, so code can point either at a new URL at
 * runtime. The title text field sits at child index 2.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_ItemIconNode : GLabel
	{
		public GLoader m_background;
		public GLoader m_icon;
		public GTextField m_title;
		public const string URL = "ui://xm0bjz54tlofk";

		public static UI_ItemIconNode CreateInstance()
		{
			return (UI_ItemIconNode)UIPackage.CreateObject("Desc_Icon", "ItemIconNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GLoader)GetChildAt(0);
			m_icon = (GLoader)GetChildAt(1);
			m_title = (GTextField)GetChildAt(2);
		}
	}
}
