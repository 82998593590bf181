/*
 * Typed view over the SpaceShipProduceButton item; its layout matches UI_EducationButton field for
 * field: two controllers, then a loader, a text field and a component, bound by index.
 */
namespace Desc_EduMain
{
	public class UI_SpaceShipProduceButton : FairyGUI.GButton
	{
		public FairyGUI.Controller m_status;
		public FairyGUI.Controller m_hasNew;
		public FairyGUI.GLoader m_background;
		public FairyGUI.GTextField m_title;
		public FairyGUI.GComponent m_icon;
		public const string URL = "ui://xlmkuzwqfjjkr";
		
		public static UI_SpaceShipProduceButton CreateInstance()
		{
			return (UI_SpaceShipProduceButton)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "SpaceShipProduceButton");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			this.m_status = this.GetControllerAt(0);
			this.m_hasNew = this.GetControllerAt(1);
			this.m_background = (FairyGUI.GLoader)this.GetChildAt(0);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(1);
			// m_icon is held as a GComponent rather than a GLoader, so loader members such as url
			// are not available through this field.
			this.m_icon = (FairyGUI.GComponent)this.GetChildAt(2);
		}
	}
}
