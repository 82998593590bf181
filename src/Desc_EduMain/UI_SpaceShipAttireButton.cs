/*
 * Typed view over the SpaceShipAttireButton item: two controllers and three children (a loader, a
 * text field and a component), bound in order after base button construction.
 */
namespace Desc_EduMain
{
	public class UI_SpaceShipAttireButton : FairyGUI.GButton
	{
		public FairyGUI.Controller m_status;
		public FairyGUI.Controller m_hasNew;
		public FairyGUI.GLoader m_background;
		public FairyGUI.GTextField m_titleLabel;
		public FairyGUI.GComponent m_newIcon;
		public const string URL = "ui://xlmkuzwqp5enx";
		
		public static UI_SpaceShipAttireButton CreateInstance()
		{
			return (UI_SpaceShipAttireButton)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "SpaceShipAttireButton");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			this.m_status = this.GetControllerAt(0);
			this.m_hasNew = this.GetControllerAt(1);
			this.m_background = (FairyGUI.GLoader)this.GetChildAt(0);
			// The text child is stored as m_titleLabel here, unlike m_title in
			// UI_SpaceShipProduceButton, so code handling both classes cannot use one field name.
			this.m_titleLabel = (FairyGUI.GTextField)this.GetChildAt(1);
			this.m_newIcon = (FairyGUI.GComponent)this.GetChildAt(2);
		}
	}
}
