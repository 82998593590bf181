/*
 * Typed view over the EmailCellItemNode item, a button with eleven children bound by index during
 * construction. Among them are several text fields, a group, a nested UI_EmailItemNode and a
 * graph.
 */
namespace Desc_EmailUI
{
	public class UI_EmailCellItemNode : FairyGUI.GButton
	{
		public FairyGUI.GImage m_background;
		public FairyGUI.GTextField m_timeLabel;
		public FairyGUI.GTextField m_timeLabel1;
		public FairyGUI.GGroup m_timeGrounp;
		public FairyGUI.GTextField m_titleLabel;
		public FairyGUI.GComponent m_newLabel;
		public FairyGUI.GTextField m_timeLabel2;
		public FairyGUI.GTextField m_unReadLabel;
		public FairyGUI.GTextField m_readLabel;
		public UI_EmailItemNode m_itemNode;
		public FairyGUI.GGraph m_mask;
		public const string URL = "ui://2f3yw4x8fjdu5";
		
		public static UI_EmailCellItemNode CreateInstance()
		{
			return (UI_EmailCellItemNode)FairyGUI.UIPackage.CreateObject("Desc_EmailUI", "EmailCellItemNode");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			// Every cast here follows the package's child order; inserting a child before index 10
			// in the editor shifts all later indices.
			this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_timeLabel = (FairyGUI.GTextField)this.GetChildAt(1);
			this.m_timeLabel1 = (FairyGUI.GTextField)this.GetChildAt(2);
			// m_timeGrounp is a GGroup, and in FairyGUI groups hold a child index of their own,
			// here between the text fields.
			this.m_timeGrounp = (FairyGUI.GGroup)this.GetChildAt(3);
			this.m_titleLabel = (FairyGUI.GTextField)this.GetChildAt(4);
			this.m_newLabel = (FairyGUI.GComponent)this.GetChildAt(5);
			this.m_timeLabel2 = (FairyGUI.GTextField)this.GetChildAt(6);
			this.m_unReadLabel = (FairyGUI.GTextField)this.GetChildAt(7);
			this.m_readLabel = (FairyGUI.GTextField)this.GetChildAt(8);
			// Child 9 must have been created as UI_EmailItemNode, which needs its item URL mapped
			// to that class before this cell is built.
			this.m_itemNode = (UI_EmailItemNode)this.GetChildAt(9);
			// m_mask is bound as a GGraph at index 10, the last child.
			this.m_mask = (FairyGUI.GGraph)this.GetChildAt(10);
		}
	}
}
