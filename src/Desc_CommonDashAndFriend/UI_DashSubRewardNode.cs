/*
 * Wraps the DashSubRewardNode item: a background, a title, a reward list and, drawn over them by
 * child order, a mask image and a reached icon.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_CommonDashAndFriend
{
	public class UI_DashSubRewardNode : GComponent
	{
		public GImage m_background;
		public GTextField m_titleLabel;
		public GList m_rewardList;
		public GImage m_mask;
		public GImage m_reachedIcon;
		public GGroup m_maskGrounp;
		public const string URL = "ui://iysasm1imo9y0";

		public static UI_DashSubRewardNode CreateInstance()
		{
			return (UI_DashSubRewardNode)UIPackage.CreateObject("Desc_CommonDashAndFriend", "DashSubRewardNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_titleLabel = (GTextField)GetChildAt(1);
			m_rewardList = (GList)GetChildAt(2);
			m_mask = (GImage)GetChildAt(3);
			m_reachedIcon = (GImage)GetChildAt(4);
			// A GGroup takes a child slot of its own, so six casts here cover six children, and
			// the group sits at index 5.
			m_maskGrounp = (GGroup)GetChildAt(5);
		}
	}
}
