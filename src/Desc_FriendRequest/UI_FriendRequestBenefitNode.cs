/*
 * Wraps FriendRequestBenefitNode and binds children by position after base construction. It takes
 * a background, a title label and three repeated point blocks, each made of an icon, a label and
 * the group that follows them. The binder registers this class under its URL constant.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_FriendRequest
{
	public class UI_FriendRequestBenefitNode : GComponent
	{
		public GImage m_background;
		public GTextField m_titleLabel;
		public GImage m_pointIcon1;
		public GTextField m_label1;
		public GGroup m_group1;
		public GImage m_pointIcon2;
		public GTextField m_label2;
		public GGroup m_group2;
		public GImage m_pointIcon3;
		public GTextField m_label3;
		public GGroup m_group3;

		public const string URL = "ui://mogyoxm4q2ei3";

		public static UI_FriendRequestBenefitNode CreateInstance()
		{
			return (UI_FriendRequestBenefitNode)UIPackage.CreateObject("Desc_FriendRequest", "FriendRequestBenefitNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_titleLabel = (GTextField)GetChildAt(1);
			// Each block takes three consecutive slots, so block n starts at index 3n - 1. Block 1
			// uses 2, 3 and 4, block 2 uses 5, 6 and 7, and block 3 uses 8, 9 and 10.
			m_pointIcon1 = (GImage)GetChildAt(2);
			m_label1 = (GTextField)GetChildAt(3);
			m_group1 = (GGroup)GetChildAt(4);
			m_pointIcon2 = (GImage)GetChildAt(5);
			m_label2 = (GTextField)GetChildAt(6);
			m_group2 = (GGroup)GetChildAt(7);
			m_pointIcon3 = (GImage)GetChildAt(8);
			m_label3 = (GTextField)GetChildAt(9);
			m_group3 = (GGroup)GetChildAt(10);
		}
	}
}
