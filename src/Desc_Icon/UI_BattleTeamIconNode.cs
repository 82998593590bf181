/*
 * Gives typed access to a package component holding two unit icon slots, a team icon loader and
 * two further images. Its ConstructFromXML runs the base XML build first, then caches two
 * controllers and five children by fixed position.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_BattleTeamIconNode : GComponent
	{
		public Controller m_team;
		public Controller m_hideTeam;
		public UI_UnitIconComponent m_hero;
		public UI_UnitIconComponent m_monster;
		public GLoader m_teamIcon;
		public GImage m_heroNull;
		public GImage m_monsterNull;
		public const string URL = "ui://xm0bjz54jdhsr";

		public static UI_BattleTeamIconNode CreateInstance()
		{
			return (UI_BattleTeamIconNode)UIPackage.CreateObject("Desc_Icon", "BattleTeamIconNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_team = GetControllerAt(0);
			m_hideTeam = GetControllerAt(1);
			// Both slots are cast to UI_UnitIconComponent, so this works only if FairyGUI built
			// them as that class, which it does when the class is registered for their URL.
			m_hero = (UI_UnitIconComponent)GetChildAt(0);
			m_monster = (UI_UnitIconComponent)GetChildAt(1);
			m_teamIcon = (GLoader)GetChildAt(2);
			m_heroNull = (GImage)GetChildAt(3);
			m_monsterNull = (GImage)GetChildAt(4);
		}
	}
}
