/*
 * Typed view over the GiftPackButton item: one controller plus five children (an image, a graph,
 * an image and two text fields), cached after the base button is built.
 */
namespace Desc_EduMain
{
	public class UI_GiftPackButton : FairyGUI.GButton
	{
		public FairyGUI.Controller m_status;
		public FairyGUI.GImage m_background;
		public FairyGUI.GGraph m_saNode;
		public FairyGUI.GImage m_icon;
		public FairyGUI.GTextField m_timelabel;
		public FairyGUI.GTextField m_offLabel;
		public const string URL = "ui://xlmkuzwqbuy41e";
		
		public static UI_GiftPackButton CreateInstance()
		{
			return (UI_GiftPackButton)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "GiftPackButton");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			// Only controller 0 is read; any further controllers in the package are reachable only
			// through the base lookups.
			this.m_status = this.GetControllerAt(0);
			this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_saNode = (FairyGUI.GGraph)this.GetChildAt(1);
			this.m_icon = (FairyGUI.GImage)this.GetChildAt(2);
			// m_timelabel and m_offLabel are both text fields at indices 3 and 4, so swapping them
			// in the editor would not throw and would just exchange their roles.
			this.m_timelabel = (FairyGUI.GTextField)this.GetChildAt(3);
			this.m_offLabel = (FairyGUI.GTextField)this.GetChildAt(4);
		}
	}
}
