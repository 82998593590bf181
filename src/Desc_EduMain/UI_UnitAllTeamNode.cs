/*
 * Typed view over the UnitAllTeamNode item: two line images followed by three team children, bound
 * by index during construction.
 */
namespace Desc_EduMain
{
	public class UI_UnitAllTeamNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage m_line1;
		public FairyGUI.GImage m_line2;
		public UI_UnitTeamShowNode m_team1;
		public FairyGUI.GComponent m_team2;
		public FairyGUI.GComponent m_team3;
		public const string URL = "ui://xlmkuzwqeutei";
		
		public static UI_UnitAllTeamNode CreateInstance()
		{
			return (UI_UnitAllTeamNode)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "UnitAllTeamNode");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			this.m_line1 = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_line2 = (FairyGUI.GImage)this.GetChildAt(1);
			// Only the first team child is cast to UI_UnitTeamShowNode; m_team2 and m_team3 are
			// plain GComponents, so UI_UnitTeamShowNode fields are not reachable through them.
			this.m_team1 = (UI_UnitTeamShowNode)this.GetChildAt(2);
			this.m_team2 = (FairyGUI.GComponent)this.GetChildAt(3);
			this.m_team3 = (FairyGUI.GComponent)this.GetChildAt(4);
		}
	}
}
