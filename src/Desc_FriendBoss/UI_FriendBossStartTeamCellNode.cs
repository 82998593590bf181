/*
 * Wraps FriendBossStartTeamCellNode and exposes its single child as a generic GComponent after
 * base construction.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_FriendBossStartTeamCellNode:GComponent
	{
		public GComponent m_gameOverTeamNode;
		public const string URL = "ui://0qndkxbiaq8bl";

		public static UI_FriendBossStartTeamCellNode CreateInstance()
		{
			return (UI_FriendBossStartTeamCellNode)UIPackage.CreateObject("Desc_FriendBoss","FriendBossStartTeamCellNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// The field is typed as GComponent, so any component subclass placed at index 0 passes
			// the cast.
			m_gameOverTeamNode = (GComponent)GetChildAt(0);
		}
	}
}
