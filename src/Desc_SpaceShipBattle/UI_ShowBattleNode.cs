/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipBattle
{
	/// <summary>
	/// Binds the ShowBattleNode component: one status controller and fifteen children, two of which
	/// are the groups m_normal and m_special.
	/// </summary>
	public class UI_ShowBattleNode : GComponent
	{
		public Controller m_status;
		public GImage m_background;
		public GButton m_avatarNode;
		public GButton m_button;
		public GTextField m_titleLabel;
		public GGroup m_normal;
		public GTextField m_titleLabel1;
		public GImage m_goldIcon;
		public GTextField m_countLabel;
		public GTextField m_userText;
		public GGraph m_userNameTemNode;
		public GTextField m_useText;
		public GButton m_specialIcon;
		public GTextField m_specialNamrText;
		public GTextField m_attackText;
		public GGroup m_special;

		public const string URL = "ui://dwsl3hiwbqsqt";

		public static UI_ShowBattleNode CreateInstance()
		{
			return (UI_ShowBattleNode)UIPackage.CreateObject("Desc_SpaceShipBattle", "ShowBattleNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// With fifteen fixed indices, inserting a child anywhere in the package layout shifts
			// every later index and the casts after it fail or bind the wrong part.
			m_status = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_avatarNode = (GButton)GetChildAt(1);
			m_button = (GButton)GetChildAt(2);
			m_titleLabel = (GTextField)GetChildAt(3);
			// m_normal is child 4, after the background, avatar, button and title label; m_special
			// is child 14, the last child.
			m_normal = (GGroup)GetChildAt(4);
			m_titleLabel1 = (GTextField)GetChildAt(5);
			m_goldIcon = (GImage)GetChildAt(6);
			m_countLabel = (GTextField)GetChildAt(7);
			m_userText = (GTextField)GetChildAt(8);
			m_userNameTemNode = (GGraph)GetChildAt(9);
			m_useText = (GTextField)GetChildAt(10);
			// m_specialIcon is bound as a GButton rather than an image, so it takes clicks like
			// the other buttons here.
			m_specialIcon = (GButton)GetChildAt(11);
			m_specialNamrText = (GTextField)GetChildAt(12);
			m_attackText = (GTextField)GetChildAt(13);
			m_special = (GGroup)GetChildAt(14);
		}
	}
}
