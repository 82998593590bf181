/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipBattle
{
	/// <summary>
	/// Holds a single graph placeholder for the aim animation.
	/// </summary>
	public class UI_AimSaNode : GComponent
	{
		public GGraph m_saNode;

		public const string URL = "ui://dwsl3hiwn2fw1k";

		public static UI_AimSaNode CreateInstance()
		{
			return (UI_AimSaNode)UIPackage.CreateObject("Desc_SpaceShipBattle", "AimSaNode");
		}

		/// <summary>
		/// Child zero must be a graph, or the cast throws during construction.
		/// </summary>
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_saNode = (GGraph)GetChildAt(0);
		}
	}
}
