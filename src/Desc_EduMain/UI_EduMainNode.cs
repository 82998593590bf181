/*
 * Typed view over the EduMainNode package item, composed mostly of the other Desc_EduMain node and
 * button classes. CreateInstance builds it through the package, and ConstructFromXML then caches
 * one controller and fifteen children, indices 0 to 14, into fields in child-list order.
 */
namespace Desc_EduMain
{
	public class UI_EduMainNode : FairyGUI.GComponent
	{
		public FairyGUI.Controller m_bottomButtonStatus;
		public FairyGUI.GImage m_background;
		public FairyGUI.GImage m_toothed;
		public UI_ThirdIdBindButton m_thirdIdBindButton;
		public UI_FreeEnergyButton m_freeEnergyButton;
		public UI_GiftPackButton m_giftPackButton;
		public UI_BattleTeamNode m_battleTeamNode;
		public UI_SpaceShipEduNode m_spaceShipNode;
		public UI_MessageNode m_messageNode;
		public FairyGUI.GComponent m_topUI;
		public UI_SideButton m_sideButton;
		public UI_FacebookLikeButton m_facebookLikeButton;
		public FairyGUI.GButton m_friendButton;
		public FairyGUI.GButton m_rankButton;
		public FairyGUI.GButton m_battleButton;
		public FairyGUI.GButton m_holdBackButton;
		public const string URL = "ui://xlmkuzwqeute4";
		
		public static UI_EduMainNode CreateInstance()
		{
			return (UI_EduMainNode)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "EduMainNode");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			// Controllers are a separate list from children, so controller index 0 and child index
			// 0 refer to different objects.
			this.m_bottomButtonStatus = this.GetControllerAt(0);
			this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_toothed = (FairyGUI.GImage)this.GetChildAt(1);
			// Casts to package classes such as UI_ThirdIdBindButton succeed only if that child's
			// item URL was mapped to the class before this node was built; otherwise the child has
			// a plain FairyGUI type and this line throws.
			this.m_thirdIdBindButton = (UI_ThirdIdBindButton)this.GetChildAt(2);
			this.m_freeEnergyButton = (UI_FreeEnergyButton)this.GetChildAt(3);
			this.m_giftPackButton = (UI_GiftPackButton)this.GetChildAt(4);
			this.m_battleTeamNode = (UI_BattleTeamNode)this.GetChildAt(5);
			this.m_spaceShipNode = (UI_SpaceShipEduNode)this.GetChildAt(6);
			this.m_messageNode = (UI_MessageNode)this.GetChildAt(7);
			// m_topUI stays a plain GComponent; no typed class is bound for it here.
			this.m_topUI = (FairyGUI.GComponent)this.GetChildAt(8);
			this.m_sideButton = (UI_SideButton)this.GetChildAt(9);
			this.m_facebookLikeButton = (UI_FacebookLikeButton)this.GetChildAt(10);
			this.m_friendButton = (FairyGUI.GButton)this.GetChildAt(11);
			this.m_rankButton = (FairyGUI.GButton)this.GetChildAt(12);
			this.m_battleButton = (FairyGUI.GButton)this.GetChildAt(13);
			this.m_holdBackButton = (FairyGUI.GButton)this.GetChildAt(14);
		}
	}
}
