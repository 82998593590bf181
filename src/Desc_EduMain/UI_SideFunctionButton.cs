/*
 * Typed view over the SideFunctionButton item: a button with one controller and four children, an
 * image, a loader, a component and a text field, bound by index.
 */
namespace Desc_EduMain
{
	public class UI_SideFunctionButton : FairyGUI.GButton
	{
		public FairyGUI.Controller m_type;
		public FairyGUI.GImage m_background;
		public FairyGUI.GLoader m_icon;
		public FairyGUI.GComponent m_newIcon;
		public FairyGUI.GTextField m_title;
		public const string URL = "ui://xlmkuzwqfjdu14";
		
		public static UI_SideFunctionButton CreateInstance()
		{
			return (UI_SideFunctionButton)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "SideFunctionButton");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			// m_type is controller 0; its pages come from the package, and this class only stores
			// the reference.
			this.m_type = this.GetControllerAt(0);
			this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
			// The icon is a GLoader, whose displayed content can be changed by setting its url
			// instead of replacing the child.
			this.m_icon = (FairyGUI.GLoader)this.GetChildAt(1);
			this.m_newIcon = (FairyGUI.GComponent)this.GetChildAt(2);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(3);
		}
	}
}
