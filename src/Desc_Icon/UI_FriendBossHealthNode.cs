/*
 * A progress bar that caches its background and bar images by child position. The base build must
 * run first because the children come from that XML, so reading them earlier would find none.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_FriendBossHealthNode : GProgressBar
	{
		public GImage m_background;
		public GImage m_bar;
		public const string URL = "ui://xm0bjz54g4t3m";

		public static UI_FriendBossHealthNode CreateInstance()
		{
			return (UI_FriendBossHealthNode)UIPackage.CreateObject("Desc_Icon", "FriendBossHealthNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_bar = (GImage)GetChildAt(1);
		}
	}
}
