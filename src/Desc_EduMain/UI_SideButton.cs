/*
 * Typed view over the SideButton item, caching its background image and a generic component child
 * after base button setup.
 */
namespace Desc_EduMain
{
	public class UI_SideButton : FairyGUI.GButton
	{
		public FairyGUI.GImage m_background;
		public FairyGUI.GComponent m_newIcon;
		public const string URL = "ui://xlmkuzwqeute6";
		
		public static UI_SideButton CreateInstance()
		{
			return (UI_SideButton)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "SideButton");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
			// m_newIcon is kept as a plain GComponent, so only base component members are
			// available through this field.
			this.m_newIcon = (FairyGUI.GComponent)this.GetChildAt(1);
		}
	}
}
