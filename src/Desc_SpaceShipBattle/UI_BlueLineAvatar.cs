/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipBattle
{
	/// <summary>
	/// Binds a graph, a name text field and an avatar button from the BlueLineAvatar component,
	/// which UI_ShipAttackNode embeds as its child 2.
	/// </summary>
	public class UI_BlueLineAvatar : GComponent
	{
		public GGraph m_blueLineAnim;
		public GTextField m_userNameText;
		public GButton m_userAvatarNode;

		public const string URL = "ui://dwsl3hiwrg4g1i";

		public static UI_BlueLineAvatar CreateInstance()
		{
			return (UI_BlueLineAvatar)UIPackage.CreateObject("Desc_SpaceShipBattle", "BlueLineAvatar");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Indices 0 to 2 match child order in the package, so the button, being last, is drawn
			// above the other two.
			m_blueLineAnim = (GGraph)GetChildAt(0);
			m_userNameText = (GTextField)GetChildAt(1);
			m_userAvatarNode = (GButton)GetChildAt(2);
		}
	}
}
