/*
 * Typed view over the EmailContentNode item, caching a background image, a second background
 * component, two text fields and a list by child index.
 */
namespace Desc_EmailUI
{
	public class UI_EmailContentNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage m_background;
		public FairyGUI.GComponent m_background1;
		public FairyGUI.GTextField m_title;
		public FairyGUI.GTextField m_tipsLabel;
		public FairyGUI.GList m_listNode;
		public const string URL = "ui://2f3yw4x8s8yzf";
		
		public static UI_EmailContentNode CreateInstance()
		{
			return (UI_EmailContentNode)FairyGUI.UIPackage.CreateObject("Desc_EmailUI", "EmailContentNode");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
			// m_background1 is a GComponent, not an image like m_background, so its cast expects a
			// component at index 1.
			this.m_background1 = (FairyGUI.GComponent)this.GetChildAt(1);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(2);
			this.m_tipsLabel = (FairyGUI.GTextField)this.GetChildAt(3);
			// m_listNode is a GList; its rows are list items managed by the list, not children
			// bound in this method.
			this.m_listNode = (FairyGUI.GList)this.GetChildAt(4);
		}
	}
}
