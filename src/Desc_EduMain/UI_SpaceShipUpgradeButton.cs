/*
 * Typed view over the SpaceShipUpgradeButton item: two controllers and three children bound in
 * order. It has the same shape as UI_SpaceShipProduceButton except that the text field is named
 * m_titleLabel.
 */
namespace Desc_EduMain
{
	public class UI_SpaceShipUpgradeButton : FairyGUI.GButton
	{
		public FairyGUI.Controller m_status;
		public FairyGUI.Controller m_hasNew;
		public FairyGUI.GLoader m_background;
		public FairyGUI.GTextField m_titleLabel;
		public FairyGUI.GComponent m_icon;
		public const string URL = "ui://xlmkuzwqfqswq";
		
		public static UI_SpaceShipUpgradeButton CreateInstance()
		{
			return (UI_SpaceShipUpgradeButton)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "SpaceShipUpgradeButton");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			// Controller indices 0 and 1 follow the package's controller order; adding a
			// controller ahead of them in the editor would shift both.
			this.m_status = this.GetControllerAt(0);
			this.m_hasNew = this.GetControllerAt(1);
			this.m_background = (FairyGUI.GLoader)this.GetChildAt(0);
			this.m_titleLabel = (FairyGUI.GTextField)this.GetChildAt(1);
			this.m_icon = (FairyGUI.GComponent)this.GetChildAt(2);
		}
	}
}
