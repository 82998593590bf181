/*
 * Wraps the team panel: ConstructFromXML binds eight children by index, with one UI_BigTeamNode at
 * 5 and two UI_SmallTeamNode children at 6 and 7. The binder maps those items to BigTeamNode and
 * SmallTeamNode, so these casts hold only if those types derive from the cast types.
 */
namespace Desc_BattlePrepare
{
	using FairyGUI;

	public class UI_TeamMainNode : GComponent
	{
		public GImage m_background;
		public GComponent m_background1;
		public GImage m_line1;
		public GImage m_line2;
		public GTextField m_title;
		public UI_BigTeamNode m_bigTeamNode;
		public UI_SmallTeamNode m_secondTeamNode;
		public UI_SmallTeamNode m_thirdTeamNode;

		public const string URL = "ui://xw18hkfkhhww1v";

		public static UI_TeamMainNode CreateInstance()
		{
			return (UI_TeamMainNode)UIPackage.CreateObject("Desc_BattlePrepare", "TeamMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_background = (GImage)(GetChildAt(0));
			m_background1 = (GComponent)(GetChildAt(1));
			m_line1 = (GImage)(GetChildAt(2));
			m_line2 = (GImage)(GetChildAt(3));
			m_title = (GTextField)(GetChildAt(4));
			m_bigTeamNode = (UI_BigTeamNode)(GetChildAt(5));
			m_secondTeamNode = (UI_SmallTeamNode)(GetChildAt(6));
			m_thirdTeamNode = (UI_SmallTeamNode)(GetChildAt(7));
		}
	}
}
