/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipBattle
{
	/// <summary>
	/// Same fields and child order as UI_ShipBattleButton but built from the ShipBattleButton1
	/// item; UI_SpaceShipAttackMainNode uses it as m_friendsButton.
	/// </summary>
	public class UI_ShipBattleButton1 : GButton
	{
		public GImage m_background;
		public GTextField m_title;
		public GGraph m_effectNode;

		public const string URL = "ui://dwsl3hiwjkn9i";

		public static UI_ShipBattleButton1 CreateInstance()
		{
			return (UI_ShipBattleButton1)UIPackage.CreateObject("Desc_SpaceShipBattle", "ShipBattleButton1");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// The two button classes are unrelated types, so a child built as UI_ShipBattleButton
			// cannot be cast to this one even though the fields match.
			m_background = (GImage)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
			m_effectNode = (GGraph)GetChildAt(2);
		}
	}
}
