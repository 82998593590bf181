/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipBattle
{
	/// <summary>
	/// Binds two UI_SpaceShipTabButton children around one background image;
	/// UI_FriendsAndRevengeNode uses it as m_tabNode.
	/// </summary>
	public class UI_SpaceShipTabNode : GComponent
	{
		public UI_SpaceShipTabButton m_tabButton2;
		public GImage m_background;
		public UI_SpaceShipTabButton m_tabButton1;

		public const string URL = "ui://dwsl3hiwjkn9l";

		public static UI_SpaceShipTabNode CreateInstance()
		{
			return (UI_SpaceShipTabNode)UIPackage.CreateObject("Desc_SpaceShipBattle", "SpaceShipTabNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Child order is tab 2, background, tab 1, so m_tabButton1 is drawn above the
			// background and m_tabButton2 below it.
			m_tabButton2 = (UI_SpaceShipTabButton)GetChildAt(0);
			m_background = (GImage)GetChildAt(1);
			m_tabButton1 = (UI_SpaceShipTabButton)GetChildAt(2);
		}
	}
}
