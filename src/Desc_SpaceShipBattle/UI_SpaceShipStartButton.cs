/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipBattle
{
	/// <summary>
	/// GButton subclass that embeds a UI_StartDestroyNode as child 3, so the text and loader fields
	/// bound there are reached through m_destroyNode.
	/// </summary>
	public class UI_SpaceShipStartButton : GButton
	{
		public GTextField m_startText;
		public GImage m_nameBackground;
		public GTextField m_nameText;
		public UI_StartDestroyNode m_destroyNode;
		public GGraph m_effectNode;

		public const string URL = "ui://dwsl3hiwve5l5";

		public static UI_SpaceShipStartButton CreateInstance()
		{
			return (UI_SpaceShipStartButton)UIPackage.CreateObject("Desc_SpaceShipBattle", "SpaceShipStartButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// No controllers are read, only children 0 to 4, after the base GButton setup.
			m_startText = (GTextField)GetChildAt(0);
			m_nameBackground = (GImage)GetChildAt(1);
			m_nameText = (GTextField)GetChildAt(2);
			m_destroyNode = (UI_StartDestroyNode)GetChildAt(3);
			m_effectNode = (GGraph)GetChildAt(4);
		}
	}
}
