/*
 * Typed view over the FreeEnergyButton item; ConstructFromXML binds its image, graph, loader and
 * text field children in child order 0 to 3.
 */
namespace Desc_EduMain
{
	public class UI_FreeEnergyButton : FairyGUI.GButton
	{
		public FairyGUI.GImage m_background;
		public FairyGUI.GGraph m_saNode;
		public FairyGUI.GLoader m_icon;
		public FairyGUI.GTextField m_title;
		public const string URL = "ui://xlmkuzwqq9y518";
		
		public static UI_FreeEnergyButton CreateInstance()
		{
			return (UI_FreeEnergyButton)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "FreeEnergyButton");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
			// Child 1 is cast to GGraph, so the package object at that index must be a graph and
			// not an image or component.
			this.m_saNode = (FairyGUI.GGraph)this.GetChildAt(1);
			this.m_icon = (FairyGUI.GLoader)this.GetChildAt(2);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(3);
		}
	}
}
