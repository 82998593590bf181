/*
 * Typed view over the SpaceShipAttireNode item, a GButton subclass with two controllers and
 * fifteen children. Images, a loader, a component and text fields are interleaved with five GGroup
 * objects at indices 2, 5, 8, 11 and 14. ConstructFromXML binds all of them by position after the
 * base button setup.
 */
namespace Desc_EduMain
{
	public class UI_SpaceShipAttireNode : FairyGUI.GButton
	{
		public FairyGUI.Controller m_status;
		public FairyGUI.Controller m_itemStatus;
		public FairyGUI.GImage m_background;
		public FairyGUI.GLoader m_icon;
		public FairyGUI.GGroup m_show;
		public FairyGUI.GImage m_nullIcon;
		public FairyGUI.GImage m_addIcon;
		public FairyGUI.GGroup m_none;
		public FairyGUI.GComponent m_menu;
		public FairyGUI.GTextField m_title;
		public FairyGUI.GGroup m_menuGround;
		public FairyGUI.GTextField m_timeLabel;
		public FairyGUI.GTextField m_time;
		public FairyGUI.GGroup m_remainTime;
		public FairyGUI.GTextField m_remainLabel;
		public FairyGUI.GTextField m_count;
		public FairyGUI.GGroup m_remainCount;
		public const string URL = "ui://xlmkuzwqe7qs14";
		
		public static UI_SpaceShipAttireNode CreateInstance()
		{
			return (UI_SpaceShipAttireNode)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "SpaceShipAttireNode");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			// m_status and m_itemStatus are controllers 0 and 1, read from a list separate from
			// the children.
			this.m_status = this.GetControllerAt(0);
			this.m_itemStatus = this.GetControllerAt(1);
			this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_icon = (FairyGUI.GLoader)this.GetChildAt(1);
			// Groups occupy child indices of their own; index 2 is the group, so the next content
			// child is at index 3.
			this.m_show = (FairyGUI.GGroup)this.GetChildAt(2);
			this.m_nullIcon = (FairyGUI.GImage)this.GetChildAt(3);
			this.m_addIcon = (FairyGUI.GImage)this.GetChildAt(4);
			this.m_none = (FairyGUI.GGroup)this.GetChildAt(5);
			// m_menu is a plain GComponent, so its inner children have to be looked up on it
			// directly because this class binds none of them.
			this.m_menu = (FairyGUI.GComponent)this.GetChildAt(6);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(7);
			this.m_menuGround = (FairyGUI.GGroup)this.GetChildAt(8);
			// m_timeLabel and m_time are both text fields, so their order in the package alone
			// decides which field holds which; a swap would not throw.
			this.m_timeLabel = (FairyGUI.GTextField)this.GetChildAt(9);
			this.m_time = (FairyGUI.GTextField)this.GetChildAt(10);
			this.m_remainTime = (FairyGUI.GGroup)this.GetChildAt(11);
			this.m_remainLabel = (FairyGUI.GTextField)this.GetChildAt(12);
			this.m_count = (FairyGUI.GTextField)this.GetChildAt(13);
			this.m_remainCount = (FairyGUI.GGroup)this.GetChildAt(14);
		}
	}
}
