/*
 * A button that nests a UI_UnitIconComponent at child 0 and has an isAdd controller. The other
 * images, text and group keep their package names m_n12 to m_n15 but sit at child indices 1 to 4,
 * so m_n12 is child 1.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_UnitIconNode : GButton
	{
		public Controller m_isAdd;
		public UI_UnitIconComponent m_iconNode;
		public GImage m_n12;
		public GImage m_n13;
		public GTextField m_n14;
		public GGroup m_n15;
		public const string URL = "ui://xm0bjz54eute1";

		public static UI_UnitIconNode CreateInstance()
		{
			return (UI_UnitIconNode)UIPackage.CreateObject("Desc_Icon", "UnitIconNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_isAdd = GetControllerAt(0);
			m_iconNode = (UI_UnitIconComponent)GetChildAt(0);
			m_n12 = (GImage)GetChildAt(1);
			m_n13 = (GImage)GetChildAt(2);
			m_n14 = (GTextField)GetChildAt(3);
			m_n15 = (GGroup)GetChildAt(4);
		}
	}
}
