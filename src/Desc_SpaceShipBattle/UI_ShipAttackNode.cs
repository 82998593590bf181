/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipBattle
{
	/// <summary>
	/// Binds two GGraph children and a nested UI_BlueLineAvatar; UI_SpaceShipAttackMainNode holds
	/// this component as its child 1 under the name m_shipSaNode.
	/// </summary>
	public class UI_ShipAttackNode : GComponent
	{
		public GGraph m_shipSaNode;
		public GGraph m_shipEffectSaNode;
		public UI_BlueLineAvatar m_blueLineAvatar;

		public const string URL = "ui://dwsl3hiwl3jnp";

		public static UI_ShipAttackNode CreateInstance()
		{
			return (UI_ShipAttackNode)UIPackage.CreateObject("Desc_SpaceShipBattle", "ShipAttackNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_shipSaNode = (GGraph)GetChildAt(0);
			m_shipEffectSaNode = (GGraph)GetChildAt(1);
			// Child 2 is cast to UI_BlueLineAvatar, so the avatar's own fields are already bound
			// when this construction finishes.
			m_blueLineAvatar = (UI_BlueLineAvatar)GetChildAt(2);
		}
	}
}
