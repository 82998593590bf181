/*
 * Binds the NormalTabButton3 from the Desc_Common package to two controllers and three children,
 * filled by ConstructFromXML after CreateInstance.
 */
namespace Desc_Common
{
		public class UI_NormalTabButton3 : FairyGUI.GButton
	{
		public FairyGUI.Controller m_button;
		public FairyGUI.Controller m_hasNew;
		public FairyGUI.GLoader m_background;
		public FairyGUI.GComponent m_newIcon;
		public FairyGUI.GTextField m_title;
		public const string URL = "ui://xg7sz14vix03g4i";

		public static UI_NormalTabButton3 CreateInstance()
		{
			return (UI_NormalTabButton3)FairyGUI.UIPackage.CreateObject("Desc_Common", "NormalTabButton3");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_button = this.GetControllerAt(0);
			this.m_hasNew = this.GetControllerAt(1);
			this.m_background = (FairyGUI.GLoader)this.GetChildAt(0);
			this.m_newIcon = (FairyGUI.GComponent)this.GetChildAt(1);
			// With no icon child, unlike NormalTabButton2, the title sits at index 2 rather than
			// 3.
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(2);
		}
	}
}
