/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipBattle
{
	/// <summary>
	/// Binds the SpaceShipAttackMainNode component, casting six children to other generated classes
	/// so their own fields are reachable without further lookups.
	/// </summary>
	public class UI_SpaceShipAttackMainNode : GComponent
	{
		public Controller m_emotionStatus;
		public GImage m_background;
		public UI_ShipAttackNode m_shipSaNode;
		public UI_AimSaNode m_aimSaNode;
		public GGraph m_emotionTempNode;
		public UI_SuperItemUseNode m_superItemUseNode;
		public GImage m_background1;
		public UI_SpaceShipStartButton m_startButton;
		public UI_ShipBattleButton m_revengeButton;
		public UI_ShipBattleButton1 m_friendsButton;
		public GButton m_goldBuffItemNode;
		public GButton m_superItemNode;
		public GGraph m_guideTouchNode;
		public GButton m_finishButton;
		public GGraph m_cover;

		public const string URL = "ui://dwsl3hiwve5l0";

		public static UI_SpaceShipAttackMainNode CreateInstance()
		{
			return (UI_SpaceShipAttackMainNode)UIPackage.CreateObject("Desc_SpaceShipBattle", "SpaceShipAttackMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// m_emotionStatus is the only controller read; the remaining lookups take children 0
			// to 13.
			m_emotionStatus = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_shipSaNode = (UI_ShipAttackNode)GetChildAt(1);
			m_aimSaNode = (UI_AimSaNode)GetChildAt(2);
			m_emotionTempNode = (GGraph)GetChildAt(3);
			// Like the other typed children, this one must be built as UI_SuperItemUseNode by the
			// package, or the cast throws.
			m_superItemUseNode = (UI_SuperItemUseNode)GetChildAt(4);
			m_background1 = (GImage)GetChildAt(5);
			m_startButton = (UI_SpaceShipStartButton)GetChildAt(6);
			m_revengeButton = (UI_ShipBattleButton)GetChildAt(7);
			m_friendsButton = (UI_ShipBattleButton1)GetChildAt(8);
			m_goldBuffItemNode = (GButton)GetChildAt(9);
			m_superItemNode = (GButton)GetChildAt(10);
			m_guideTouchNode = (GGraph)GetChildAt(11);
			m_finishButton = (GButton)GetChildAt(12);
			// m_cover is the last child, so it is drawn above every other child, including
			// m_guideTouchNode and m_finishButton.
			m_cover = (GGraph)GetChildAt(13);
		}
	}
}
