/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipBattle
{
	/// <summary>
	/// GButton subclass with one controller, m_selected, plus a background loader and title text;
	/// UI_SpaceShipTabNode holds two of these.
	/// </summary>
	public class UI_SpaceShipTabButton : GButton
	{
		public Controller m_selected;
		public GLoader m_background;
		public GTextField m_title;

		public const string URL = "ui://dwsl3hiwjkn9k";

		public static UI_SpaceShipTabButton CreateInstance()
		{
			return (UI_SpaceShipTabButton)UIPackage.CreateObject("Desc_SpaceShipBattle", "SpaceShipTabButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_selected = GetControllerAt(0);
			// The background is a GLoader, so its image can be changed at run time by setting its
			// url.
			m_background = (GLoader)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
		}
	}
}
