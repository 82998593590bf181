/*
 * Typed view over the SideMainNode item, which embeds a UI_SideButton alongside a button, two
 * background images, a list and a group. ConstructFromXML binds all six by child index after base
 * construction.
 */
namespace Desc_EduMain
{
	public class UI_SideMainNode : FairyGUI.GComponent
	{
		public FairyGUI.GButton m_fullButton;
		public FairyGUI.GImage m_background1;
		public FairyGUI.GImage m_background2;
		public UI_SideButton m_sideButton;
		public FairyGUI.GList m_buttonList;
		public FairyGUI.GGroup m_sideGround;
		public const string URL = "ui://xlmkuzwqfjdu13";
		
		public static UI_SideMainNode CreateInstance()
		{
			return (UI_SideMainNode)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "SideMainNode");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			this.m_fullButton = (FairyGUI.GButton)this.GetChildAt(0);
			this.m_background1 = (FairyGUI.GImage)this.GetChildAt(1);
			this.m_background2 = (FairyGUI.GImage)this.GetChildAt(2);
			// Child 3 must have been created as UI_SideButton, which requires its item URL to be
			// mapped to that class before this node is built.
			this.m_sideButton = (UI_SideButton)this.GetChildAt(3);
			// m_buttonList is a GList; its items are created and managed through the list, not
			// bound here.
			this.m_buttonList = (FairyGUI.GList)this.GetChildAt(4);
			// In FairyGUI a group is itself a child object, so m_sideGround takes an index in the
			// same list as the objects it groups.
			this.m_sideGround = (FairyGUI.GGroup)this.GetChildAt(5);
		}
	}
}
