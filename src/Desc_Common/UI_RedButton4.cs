/*
 * Binds the RedButton4 from the Desc_Common package: one controller plus four images and a title,
 * assigned by index in ConstructFromXML after CreateInstance builds it.
 */
namespace Desc_Common
{
		public class UI_RedButton4 : FairyGUI.GButton
	{
		public FairyGUI.Controller m_button;
		public FairyGUI.GImage m_n1;
		public FairyGUI.GImage m_n2;
		public FairyGUI.GImage m_n3;
		public FairyGUI.GImage m_n4;
		public FairyGUI.GTextField m_title;
		public const string URL = "ui://xg7sz14vp48qg2p";

		public static UI_RedButton4 CreateInstance()
		{
			return (UI_RedButton4)FairyGUI.UIPackage.CreateObject("Desc_Common", "RedButton4");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Unlike RedButton3, this button has a controller at index 0 and no icon, so the title
			// is child 4.
			this.m_button = this.GetControllerAt(0);
			this.m_n1 = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_n2 = (FairyGUI.GImage)this.GetChildAt(1);
			this.m_n3 = (FairyGUI.GImage)this.GetChildAt(2);
			this.m_n4 = (FairyGUI.GImage)this.GetChildAt(3);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(4);
		}
	}
}
