/*
 * A button with the same three-child layout as the item icon label: background loader, icon loader
 * and title text at indices 0 to 2. It also inherits GButton click and state behaviour.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_ItemUseNode : GButton
	{
		public GLoader m_background;
		public GLoader m_icon;
		public GTextField m_title;
		public const string URL = "ui://xm0bjz54r0u4t";

		public static UI_ItemUseNode CreateInstance()
		{
			return (UI_ItemUseNode)UIPackage.CreateObject("Desc_Icon", "ItemUseNode");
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
