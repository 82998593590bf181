/*
 * Binds the NormalTabButton2 from the Desc_Common package: two controllers and five children,
 * including an icon loader and a group, assigned by index after CreateInstance builds the object.
 */
namespace Desc_Common
{
		public class UI_NormalTabButton2 : FairyGUI.GButton
	{
		public FairyGUI.Controller m_button;
		public FairyGUI.Controller m_hasNew;
		public FairyGUI.GLoader m_background;
		public FairyGUI.GComponent m_newIcon;
		public FairyGUI.GLoader m_icon;
		public FairyGUI.GTextField m_title;
		public FairyGUI.GGroup m_n5;
		public const string URL = "ui://xg7sz14vo3czg46";

		public static UI_NormalTabButton2 CreateInstance()
		{
			return (UI_NormalTabButton2)FairyGUI.UIPackage.CreateObject("Desc_Common", "NormalTabButton2");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_button = this.GetControllerAt(0);
			this.m_hasNew = this.GetControllerAt(1);
			this.m_background = (FairyGUI.GLoader)this.GetChildAt(0);
			this.m_newIcon = (FairyGUI.GComponent)this.GetChildAt(1);
			this.m_icon = (FairyGUI.GLoader)this.GetChildAt(2);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(3);
			// The group m_n5 counts as child 4 in the same sequence as the visible items before
			// it, so it must stay last in the package order for these indices to hold.
			this.m_n5 = (FairyGUI.GGroup)this.GetChildAt(4);
		}
	}
}
