/*
 * Caches a title field, two description fields and a group by child order. The group is read last,
 * at index 3, so the package layout must keep it there or the GGroup cast fails.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_GoldBuffInfoNode : GComponent
	{
		public GTextField m_title;
		public GTextField m_desc1;
		public GTextField m_desc2;
		public GGroup m_desc;
		public const string URL = "ui://xm0bjz54pa9au";

		public static UI_GoldBuffInfoNode CreateInstance()
		{
			return (UI_GoldBuffInfoNode)UIPackage.CreateObject("Desc_Icon", "GoldBuffInfoNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_title = (GTextField)GetChildAt(0);
			m_desc1 = (GTextField)GetChildAt(1);
			m_desc2 = (GTextField)GetChildAt(2);
			m_desc = (GGroup)GetChildAt(3);
		}
	}
}
