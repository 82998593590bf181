/*
 * Binds the RedButton3 from the Desc_Common package: four images, an icon loader and a title, with
 * no controllers, filled from children 0 to 5.
 */
namespace Desc_Common
{
		public class UI_RedButton3 : FairyGUI.GButton
	{
		public FairyGUI.GImage m_n1;
		public FairyGUI.GImage m_n2;
		public FairyGUI.GImage m_n3;
		public FairyGUI.GImage m_n4;
		public FairyGUI.GLoader m_icon;
		public FairyGUI.GTextField m_title;
		public const string URL = "ui://xg7sz14vp5eng25";

		public static UI_RedButton3 CreateInstance()
		{
			return (UI_RedButton3)FairyGUI.UIPackage.CreateObject("Desc_Common", "RedButton3");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_n1 = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_n2 = (FairyGUI.GImage)this.GetChildAt(1);
			this.m_n3 = (FairyGUI.GImage)this.GetChildAt(2);
			this.m_n4 = (FairyGUI.GImage)this.GetChildAt(3);
			// The icon loader at index 4 pushes the title to index 5, one place later than in
			// RedButton4.
			this.m_icon = (FairyGUI.GLoader)this.GetChildAt(4);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(5);
		}
	}
}
