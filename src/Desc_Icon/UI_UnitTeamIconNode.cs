/*
 * Has the same controller and loader layout as the battle team icon node, but its hero and monster
 * children are UI_UnitIconNode buttons. It caches no extra images, so its children stop at index
 * 2.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_UnitTeamIconNode : GComponent
	{
		public Controller m_team;
		public Controller m_hideTeam;
		public UI_UnitIconNode m_hero;
		public UI_UnitIconNode m_monster;
		public GLoader m_teamIcon;
		public const string URL = "ui://xm0bjz54q6d6q";

		public static UI_UnitTeamIconNode CreateInstance()
		{
			return (UI_UnitTeamIconNode)UIPackage.CreateObject("Desc_Icon", "UnitTeamIconNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_team = GetControllerAt(0);
			m_hideTeam = GetControllerAt(1);
			m_hero = (UI_UnitIconNode)GetChildAt(0);
			m_monster = (UI_UnitIconNode)GetChildAt(1);
			m_teamIcon = (GLoader)GetChildAt(2);
		}
	}
}
