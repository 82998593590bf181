/*
 * Caches a background image, a GGraph at index 1, an image and a text that keep the package names
 * m_n3 and m_n4, and a group at index 4. All are read by child order after the base XML build.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_VIPNode : GComponent
	{
		public GImage m_background;
		public GGraph m_saNode;
		public GImage m_n3;
		public GTextField m_n4;
		public GGroup m_smallLabelNode1;
		public const string URL = "ui://xm0bjz54wex1v";

		public static UI_VIPNode CreateInstance()
		{
			return (UI_VIPNode)UIPackage.CreateObject("Desc_Icon", "VIPNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_saNode = (GGraph)GetChildAt(1);
			m_n3 = (GImage)GetChildAt(2);
			m_n4 = (GTextField)GetChildAt(3);
			m_smallLabelNode1 = (GGroup)GetChildAt(4);
		}
	}
}
