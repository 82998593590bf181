/*
 * Wraps the NewInfoButton from the Desc_Common package, binding one controller and three children
 * by index. CreateInstance builds it, and ConstructFromXML fills the fields.
 */
namespace Desc_Common
{
		public class UI_NewInfoButton : FairyGUI.GButton
	{
		public FairyGUI.Controller m_newStatus;
		public FairyGUI.GImage m_backgroud;
		public FairyGUI.GTextField m_title;
		public FairyGUI.GComponent m_newInfo;
		public const string URL = "ui://xg7sz14vkyzcg5d";

		public static UI_NewInfoButton CreateInstance()
		{
			return (UI_NewInfoButton)FairyGUI.UIPackage.CreateObject("Desc_Common", "NewInfoButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Controller 0 and child 0 come from separate lists; m_backgroud keeps its spelling as
			// declared.
			this.m_newStatus = this.GetControllerAt(0);
			this.m_backgroud = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(1);
			this.m_newInfo = (FairyGUI.GComponent)this.GetChildAt(2);
		}
	}
}
