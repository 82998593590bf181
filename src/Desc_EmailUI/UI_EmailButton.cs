/*
 * Typed view over the EmailButton item, a button whose loader and text field children are cached
 * by index.
 */
namespace Desc_EmailUI
{
	public class UI_EmailButton : FairyGUI.GButton
	{
		public FairyGUI.GLoader m_icon;
		public FairyGUI.GTextField m_title;
		public const string URL = "ui://2f3yw4x8bqsqb";
		
		public static UI_EmailButton CreateInstance()
		{
			return (UI_EmailButton)FairyGUI.UIPackage.CreateObject("Desc_EmailUI", "EmailButton");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			// Child 0 must be a GLoader and child 1 a GTextField, or construction throws on the
			// cast.
			this.m_icon = (FairyGUI.GLoader)this.GetChildAt(0);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(1);
		}
	}
}
