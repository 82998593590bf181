/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipBattle
{
	/// <summary>
	/// Binds nine children: three GLoader icons, each followed by its text field, for gold, honour
	/// and hero experience, plus destroy, get and gold-buff text fields; UI_SpaceShipStartButton
	/// embeds it as m_destroyNode.
	/// </summary>
	public class UI_StartDestroyNode : GComponent
	{
		public GTextField m_destroyText;
		public GTextField m_getText;
		public GLoader m_goldIcon;
		public GTextField m_goldText;
		public GLoader m_honourIcon;
		public GTextField m_honourText;
		public GLoader m_heroExpIcon;
		public GTextField m_heroExpText;
		public GTextField m_goldBuffLabel;

		public const string URL = "ui://dwsl3hiwve5l6";

		public static UI_StartDestroyNode CreateInstance()
		{
			return (UI_StartDestroyNode)UIPackage.CreateObject("Desc_SpaceShipBattle", "StartDestroyNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Indices run 0 to 8, with each icon loader directly before its text; moving either
			// changes the index of the other and of every later child.
			m_destroyText = (GTextField)GetChildAt(0);
			m_getText = (GTextField)GetChildAt(1);
			m_goldIcon = (GLoader)GetChildAt(2);
			m_goldText = (GTextField)GetChildAt(3);
			m_honourIcon = (GLoader)GetChildAt(4);
			m_honourText = (GTextField)GetChildAt(5);
			m_heroExpIcon = (GLoader)GetChildAt(6);
			m_heroExpText = (GTextField)GetChildAt(7);
			m_goldBuffLabel = (GTextField)GetChildAt(8);
		}
	}
}
