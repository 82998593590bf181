/*
 * Binds the NormalButton from the Desc_Common package: one controller, four images and a title
 * field, filled by position once CreateInstance has built the object.
 */
namespace Desc_Common
{
		public class UI_NormalButton : FairyGUI.GButton
	{
		public FairyGUI.Controller m_button;
		public FairyGUI.GImage m_n1;
		public FairyGUI.GImage m_n2;
		public FairyGUI.GImage m_n3;
		public FairyGUI.GImage m_n4;
		public FairyGUI.GTextField m_title;
		public const string URL = "ui://xg7sz14vw8hjg1y";

		public static UI_NormalButton CreateInstance()
		{
			return (UI_NormalButton)FairyGUI.UIPackage.CreateObject("Desc_Common", "NormalButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_button = this.GetControllerAt(0);
			// The four images take child indices 0 to 3 and the title takes 4, so reordering the
			// package's children either changes which image each field holds or fails a cast.
			this.m_n1 = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_n2 = (FairyGUI.GImage)this.GetChildAt(1);
			this.m_n3 = (FairyGUI.GImage)this.GetChildAt(2);
			this.m_n4 = (FairyGUI.GImage)this.GetChildAt(3);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(4);
		}
	}
}
