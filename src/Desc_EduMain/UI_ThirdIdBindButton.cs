/*
 * Typed view over the ThirdIdBindButton item, caching an image, a graph, a loader and a text field
 * as children 0 to 3 once the base button has been set up.
 */
namespace Desc_EduMain
{
	public class UI_ThirdIdBindButton : FairyGUI.GButton
	{
		public FairyGUI.GImage m_background;
		public FairyGUI.GGraph m_saNode;
		public FairyGUI.GLoader m_iconSprite;
		public FairyGUI.GTextField m_titlelabel;
		public const string URL = "ui://xlmkuzwqpv92s";
		
		public static UI_ThirdIdBindButton CreateInstance()
		{
			return (UI_ThirdIdBindButton)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "ThirdIdBindButton");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
			// Same child types in the same order as UI_FreeEnergyButton, but the loader and text
			// fields are named m_iconSprite and m_titlelabel, so the two classes are not
			// interchangeable through fields.
			this.m_saNode = (FairyGUI.GGraph)this.GetChildAt(1);
			this.m_iconSprite = (FairyGUI.GLoader)this.GetChildAt(2);
			this.m_titlelabel = (FairyGUI.GTextField)this.GetChildAt(3);
		}
	}
}
