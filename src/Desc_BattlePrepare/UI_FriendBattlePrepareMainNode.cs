/*
 * Wraps the friend battle-prepare screen, binding its background, close and start buttons, title
 * text and two nested nodes by child index 0 to 5. The nested casts to UI_TeamMainNode and
 * UI_FriendBossInfoNode hold only if the binder's TeamMainNode and FriendBossInfoNode types derive
 * from them.
 */
namespace Desc_BattlePrepare
{
	using FairyGUI;

	public class UI_FriendBattlePrepareMainNode : GComponent
	{
		public GImage m_background;
		public GButton m_closeButton;
		public GTextField m_titleText;
		public GButton m_startButton;
		public UI_TeamMainNode m_teamNode;
		public UI_FriendBossInfoNode m_infoNode;

		public const string URL = "ui://xw18hkfkhu522b";

		public static UI_FriendBattlePrepareMainNode CreateInstance()
		{
			return (UI_FriendBattlePrepareMainNode)UIPackage.CreateObject("Desc_BattlePrepare", "FriendBattlePrepareMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_background = (GImage)(GetChildAt(0));
			m_closeButton = (GButton)(GetChildAt(1));
			m_titleText = (GTextField)(GetChildAt(2));
			m_startButton = (GButton)(GetChildAt(3));
			m_teamNode = (UI_TeamMainNode)(GetChildAt(4));
			m_infoNode = (UI_FriendBossInfoNode)(GetChildAt(5));
		}
	}
}
