/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipAttire
{
	/// <summary>
	/// Binds the children of the SpaceShipAttireInfoNode component, including three nested
	/// UI_SpaceShipAttireNode instances typed as that class.
	/// </summary>
	public class UI_SpaceShipAttireInfoNode : GComponent
	{
		public GComponent m_grade;
		public GGraph m_graph;
		public UI_SpaceShipAttireNode m_sloganNode;
		public UI_SpaceShipAttireNode m_comingNode;
		public UI_SpaceShipAttireNode m_itemNode;
		public GImage m_arrow1;
		public GImage m_arrow3;
		public GImage m_arrow2;

		public const string URL = "ui://uxeiqo2mn2fwh";

		public static UI_SpaceShipAttireInfoNode CreateInstance()
		{
			return (UI_SpaceShipAttireInfoNode)UIPackage.CreateObject("Desc_SpaceShipAttire", "SpaceShipAttireInfoNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Each cast assumes the child at that index has that type; if children are reordered
			// or retyped in the package, a cast throws InvalidCastException or a field points at
			// the wrong part.
			m_grade = (GComponent)GetChildAt(0);
			m_graph = (GGraph)GetChildAt(1);
			m_sloganNode = (UI_SpaceShipAttireNode)GetChildAt(2);
			m_comingNode = (UI_SpaceShipAttireNode)GetChildAt(3);
			m_itemNode = (UI_SpaceShipAttireNode)GetChildAt(4);
			// The arrow names do not follow index order: m_arrow3 is child 6 and m_arrow2 is child
			// 7.
			m_arrow1 = (GImage)GetChildAt(5);
			m_arrow3 = (GImage)GetChildAt(6);
			m_arrow2 = (GImage)GetChildAt(7);
		}
	}
}
