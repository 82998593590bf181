/*
 * Typed view over the EducationButton item: a button with two controllers and a loader, text field
 * and component child, bound by index once the base button setup finishes.
 */
namespace Desc_EduMain
{
	public class UI_EducationButton : FairyGUI.GButton
	{
		public FairyGUI.Controller m_status;
		public FairyGUI.Controller m_hasNew;
		public FairyGUI.GLoader m_background;
		public FairyGUI.GTextField m_title;
		public FairyGUI.GComponent m_icon;
		public const string URL = "ui://xlmkuzwqp5eny";
		
		public static UI_EducationButton CreateInstance()
		{
			return (UI_EducationButton)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "EducationButton");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			// m_status and m_hasNew are controllers 0 and 1; their pages are defined in the
			// package, not here.
			this.m_status = this.GetControllerAt(0);
			this.m_hasNew = this.GetControllerAt(1);
			this.m_background = (FairyGUI.GLoader)this.GetChildAt(0);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(1);
			this.m_icon = (FairyGUI.GComponent)this.GetChildAt(2);
		}
	}
}
