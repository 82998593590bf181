/*
 * Caches one stage controller, a background, six bar images and five line images, all by fixed
 * child position after the base XML build has created them.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_FriendBossStageNode : GComponent
	{
		public Controller m_stage;
		public GImage m_background;
		public GImage m_bar1;
		public GImage m_bar2;
		public GImage m_bar3;
		public GImage m_bar4;
		public GImage m_bar5;
		public GImage m_bar6;
		public GImage m_line1;
		public GImage m_line2;
		public GImage m_line3;
		public GImage m_line4;
		public GImage m_line5;
		public const string URL = "ui://xm0bjz54g4t3l";

		public static UI_FriendBossStageNode CreateInstance()
		{
			return (UI_FriendBossStageNode)UIPackage.CreateObject("Desc_Icon", "FriendBossStageNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_stage = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_bar1 = (GImage)GetChildAt(1);
			m_bar2 = (GImage)GetChildAt(2);
			m_bar3 = (GImage)GetChildAt(3);
			m_bar4 = (GImage)GetChildAt(4);
			m_bar5 = (GImage)GetChildAt(5);
			m_bar6 = (GImage)GetChildAt(6);
			m_line1 = (GImage)GetChildAt(7);
			m_line2 = (GImage)GetChildAt(8);
			m_line3 = (GImage)GetChildAt(9);
			m_line4 = (GImage)GetChildAt(10);
			m_line5 = (GImage)GetChildAt(11);
		}
	}
}
