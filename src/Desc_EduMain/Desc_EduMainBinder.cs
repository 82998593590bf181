/*
 * Registers the Desc_EduMain component classes with FairyGUI's object factory and defines the
 * UI_BattleTeamNode wrapper. A CreateInstance cast in this package succeeds only if the item's URL
 * was mapped to the cast-to type, or a subclass of it, before the item was created. When an item
 * is built, ConstructFromXML caches its children into typed fields by position.
 */
namespace Desc_EduMain
{
	public class Desc_EduMainBinder
	{
		public Desc_EduMainBinder()
		{
		}
		
		/// <summary>
		/// Must run before any object from the package is created, because the factory reads the
		/// mapping at creation time; objects built earlier keep their default FairyGUI type.
		/// </summary>
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(GiftPackButton.URL, typeof(GiftPackButton));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(SpaceShipAttireNode.URL, typeof(SpaceShipAttireNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_EduMainNode.URL, typeof(UI_EduMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_SideButton.URL, typeof(UI_SideButton));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_MessageNode.URL, typeof(UI_MessageNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(SpaceShipEduNode.URL, typeof(SpaceShipEduNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(BattleTeamNode.URL, typeof(BattleTeamNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_UnitAllTeamNode.URL, typeof(UI_UnitAllTeamNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UnitTeamShowNode.URL, typeof(UnitTeamShowNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(SideMainNode.URL, typeof(SideMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_SideFunctionButton.URL, typeof(UI_SideFunctionButton));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_SpaceShipProduceButton.URL, typeof(UI_SpaceShipProduceButton));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_SpaceShipUpgradeButton.URL, typeof(UI_SpaceShipUpgradeButton));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_SpaceShipAttireButton.URL, typeof(UI_SpaceShipAttireButton));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_EducationButton.URL, typeof(UI_EducationButton));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(ThirdIdBindButton.URL, typeof(ThirdIdBindButton));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(FreeEnergyButton.URL, typeof(FreeEnergyButton));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_FacebookLikeButton.URL, typeof(UI_FacebookLikeButton));
		}
	}
	public class UI_BattleTeamNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage m_projectionBackground;
		public FairyGUI.GImage m_background;
		public UI_UnitAllTeamNode m_teams;
		public UI_EducationButton m_monsterButton;
		public UI_EducationButton m_heroButton;
		/// <summary>
		/// Factory key for this item; only an extension registered under this exact string makes
		/// the package build a UI_BattleTeamNode.
		/// </summary>
		public const string URL = "ui://xlmkuzwqeuteh";
		
		public static UI_BattleTeamNode CreateInstance()
		{
			// The explicit cast throws InvalidCastException if the factory built another type, for
			// example when no extension for this URL maps to UI_BattleTeamNode.
			return (UI_BattleTeamNode)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "BattleTeamNode");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			// Runs the base setup first; the child lookups below rely on the children already
			// existing when this override is called.
			base.ConstructFromXML(xml);
			
			// Fields are bound by index in the component's child order. Reordering children in the
			// editor without regenerating this method makes a cast throw, or binds the wrong child
			// silently when the types happen to match.
			this.m_projectionBackground = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_background = (FairyGUI.GImage)this.GetChildAt(1);
			this.m_teams = (UI_UnitAllTeamNode)this.GetChildAt(2);
			this.m_monsterButton = (UI_EducationButton)this.GetChildAt(3);
			this.m_heroButton = (UI_EducationButton)this.GetChildAt(4);
		}
	}
}
