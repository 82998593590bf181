/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipBattle
{
	/// <summary>
	/// Binds the ShipAttackItemNode component's ten children, the last being a UI_ShipAttackButton
	/// that carries its own status controller and inner GButton.
	/// </summary>
	public class UI_ShipAttackItemNode : GComponent
	{
		public GImage m_background;
		public GButton m_avatarNode;
		public GGraph m_userNameTemp;
		public GTextField m_userNameLabel;
		public GTextField m_text;
		public GImage m_friendIcon;
		public GTextField m_tipsText;
		public GImage m_attackIocn;
		public GTextField m_attackCount;
		public UI_ShipAttackButton m_attackButton;

		public const string URL = "ui://dwsl3hiwjkn9m";

		public static UI_ShipAttackItemNode CreateInstance()
		{
			return (UI_ShipAttackItemNode)UIPackage.CreateObject("Desc_SpaceShipBattle", "ShipAttackItemNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Children are read by fixed index 0 to 9 and no controllers are read, so a reordered
			// child list breaks the casts or binds the wrong parts.
			m_background = (GImage)GetChildAt(0);
			m_avatarNode = (GButton)GetChildAt(1);
			m_userNameTemp = (GGraph)GetChildAt(2);
			m_userNameLabel = (GTextField)GetChildAt(3);
			m_text = (GTextField)GetChildAt(4);
			m_friendIcon = (GImage)GetChildAt(5);
			m_tipsText = (GTextField)GetChildAt(6);
			m_attackIocn = (GImage)GetChildAt(7);
			m_attackCount = (GTextField)GetChildAt(8);
			// Casting to UI_ShipAttackButton gives typed access to its m_status and m_attackButton
			// without a second lookup.
			m_attackButton = (UI_ShipAttackButton)GetChildAt(9);
		}
	}
}
