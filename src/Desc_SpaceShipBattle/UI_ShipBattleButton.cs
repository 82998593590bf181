/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipBattle
{
	/// <summary>
	/// GButton subclass binding a background image, a title text and an effect graph;
	/// UI_SpaceShipAttackMainNode uses it as m_revengeButton.
	/// </summary>
	public class UI_ShipBattleButton : GButton
	{
		public GImage m_background;
		public GTextField m_title;
		public GGraph m_effectNode;

		public const string URL = "ui://dwsl3hiwjkn9h";

		public static UI_ShipBattleButton CreateInstance()
		{
			return (UI_ShipBattleButton)UIPackage.CreateObject("Desc_SpaceShipBattle", "ShipBattleButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// The base GButton setup runs first, then the three children are taken by index 0 to
			// 2.
			m_background = (GImage)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
			m_effectNode = (GGraph)GetChildAt(2);
		}
	}
}
