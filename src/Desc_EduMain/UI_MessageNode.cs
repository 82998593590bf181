/*
 * Typed view over the MessageNode item, a plain component whose two images, text field and button
 * are bound to fields by child index during construction.
 */
namespace Desc_EduMain
{
	public class UI_MessageNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage m_background;
		public FairyGUI.GTextField m_n2;
		public FairyGUI.GButton m_messageButton;
		public FairyGUI.GImage m_n4;
		public const string URL = "ui://xlmkuzwqeuteb";
		
		public static UI_MessageNode CreateInstance()
		{
			return (UI_MessageNode)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "MessageNode");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
			// m_n2 and m_n4 are reached only by index, so their names have no effect on which
			// child they hold.
			this.m_n2 = (FairyGUI.GTextField)this.GetChildAt(1);
			this.m_messageButton = (FairyGUI.GButton)this.GetChildAt(2);
			this.m_n4 = (FairyGUI.GImage)this.GetChildAt(3);
		}
	}
}
