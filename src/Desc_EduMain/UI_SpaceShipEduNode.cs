/*
 * Typed view over the SpaceShipEduNode item, which composes the package's ship buttons and attire
 * nodes. ConstructFromXML reads one controller and thirteen children by index. Children 5 to 12
 * are package classes, so those items must already be mapped to their classes when this node is
 * built.
 */
namespace Desc_EduMain
{
	public class UI_SpaceShipEduNode : FairyGUI.GComponent
	{
		public FairyGUI.Controller m_status;
		public FairyGUI.GImage m_projectionBackground;
		public FairyGUI.GImage m_background;
		public FairyGUI.GComponent m_shield;
		public FairyGUI.GGraph m_icon;
		public FairyGUI.GComponent m_gradeNode;
		public UI_SpaceShipUpgradeButton m_noProductionButton;
		public UI_SpaceShipProduceButton m_productionButton;
		public UI_SpaceShipProduceButton m_upgradeButton;
		public UI_SpaceShipAttireButton m_attireButton;
		public UI_SpaceShipAttireButton m_attireProductionButton;
		public UI_SpaceShipAttireButton m_attireUpgradeButton;
		public UI_SpaceShipAttireNode m_sloganItem;
		public UI_SpaceShipAttireNode m_spaceShipItem;
		public const string URL = "ui://xlmkuzwqeuted";
		
		public static UI_SpaceShipEduNode CreateInstance()
		{
			return (UI_SpaceShipEduNode)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "SpaceShipEduNode");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			this.m_status = this.GetControllerAt(0);
			this.m_projectionBackground = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_background = (FairyGUI.GImage)this.GetChildAt(1);
			this.m_shield = (FairyGUI.GComponent)this.GetChildAt(2);
			this.m_icon = (FairyGUI.GGraph)this.GetChildAt(3);
			this.m_gradeNode = (FairyGUI.GComponent)this.GetChildAt(4);
			// Child 5 is cast to UI_SpaceShipUpgradeButton and children 6 and 7 to
			// UI_SpaceShipProduceButton; the cast type, not the field name, decides which class
			// each child must be.
			this.m_noProductionButton = (UI_SpaceShipUpgradeButton)this.GetChildAt(5);
			this.m_productionButton = (UI_SpaceShipProduceButton)this.GetChildAt(6);
			this.m_upgradeButton = (UI_SpaceShipProduceButton)this.GetChildAt(7);
			// Children 8 to 10 share the UI_SpaceShipAttireButton class and differ only by
			// position, so rearranging them in the editor rebinds these fields without any error.
			this.m_attireButton = (UI_SpaceShipAttireButton)this.GetChildAt(8);
			this.m_attireProductionButton = (UI_SpaceShipAttireButton)this.GetChildAt(9);
			this.m_attireUpgradeButton = (UI_SpaceShipAttireButton)this.GetChildAt(10);
			// The last two children are both UI_SpaceShipAttireNode, a GButton subclass, so each
			// also has button behaviour inside this component.
			this.m_sloganItem = (UI_SpaceShipAttireNode)this.GetChildAt(11);
			this.m_spaceShipItem = (UI_SpaceShipAttireNode)this.GetChildAt(12);
		}
	}
}
