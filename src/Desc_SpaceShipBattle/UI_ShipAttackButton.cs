/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipBattle
{
	/// <summary>
	/// A status controller wraps an inner button, so attach clicks to m_attackButton rather than to
	/// this component.
	/// </summary>
	public class UI_ShipAttackButton : GComponent
	{
		public Controller m_status;
		public GButton m_attackButton;

		public const string URL = "ui://dwsl3hiwjkn9n";

		public static UI_ShipAttackButton CreateInstance()
		{
			return (UI_ShipAttackButton)UIPackage.CreateObject("Desc_SpaceShipBattle", "ShipAttackButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_attackButton = (GButton)GetChildAt(0);
		}
	}
}
