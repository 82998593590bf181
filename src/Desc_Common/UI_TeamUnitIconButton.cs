/*
 * Binds the TeamUnitIconButton from the Desc_Common package: a status controller and five children
 * (a unit component, three images and a title), filled by position.
 */
namespace Desc_Common
{
		public class UI_TeamUnitIconButton : FairyGUI.GButton
	{
		public FairyGUI.Controller m_status;
		public FairyGUI.GComponent m_unitNode;
		public FairyGUI.GImage m_ban;
		public FairyGUI.GImage m_null;
		public FairyGUI.GImage m_addicon;
		public FairyGUI.GTextField m_title;
		public const string URL = "ui://xg7sz14vaq8bg56";

		public static UI_TeamUnitIconButton CreateInstance()
		{
			return (UI_TeamUnitIconButton)FairyGUI.UIPackage.CreateObject("Desc_Common", "TeamUnitIconButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// m_status is controller 0, apart from the child list, and m_unitNode is typed only as
			// GComponent, so its contents are reached through general child lookups.
			this.m_status = this.GetControllerAt(0);
			this.m_unitNode = (FairyGUI.GComponent)this.GetChildAt(0);
			this.m_ban = (FairyGUI.GImage)this.GetChildAt(1);
			this.m_null = (FairyGUI.GImage)this.GetChildAt(2);
			this.m_addicon = (FairyGUI.GImage)this.GetChildAt(3);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(4);
		}
	}
}
