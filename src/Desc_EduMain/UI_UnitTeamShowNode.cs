/*
 * Typed view over the UnitTeamShowNode item, with a controller and three children (two components
 * and a loader) cached after base construction.
 */
namespace Desc_EduMain
{
	public class UI_UnitTeamShowNode : FairyGUI.GComponent
	{
		public FairyGUI.Controller m_team;
		public FairyGUI.GComponent m_hero;
		public FairyGUI.GComponent m_monster;
		public FairyGUI.GLoader m_teamIcon;
		public const string URL = "ui://xlmkuzwqeutej";
		
		public static UI_UnitTeamShowNode CreateInstance()
		{
			return (UI_UnitTeamShowNode)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "UnitTeamShowNode");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			// m_team is controller 0, separate from child 0, which is m_hero.
			this.m_team = this.GetControllerAt(0);
			this.m_hero = (FairyGUI.GComponent)this.GetChildAt(0);
			this.m_monster = (FairyGUI.GComponent)this.GetChildAt(1);
			this.m_teamIcon = (FairyGUI.GLoader)this.GetChildAt(2);
		}
	}
}
