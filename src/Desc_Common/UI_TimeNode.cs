/*
 * Binds the TimeNode from the Desc_Common package, a GLabel subclass, to a background image, a
 * title, an icon image and a time text field at children 0 to 3.
 */
namespace Desc_Common
{
		public class UI_TimeNode : FairyGUI.GLabel
	{
		public FairyGUI.GImage m_background;
		public FairyGUI.GTextField m_title;
		public FairyGUI.GImage m_icon;
		public FairyGUI.GTextField m_timeLabel;
		public const string URL = "ui://xg7sz14vuoqzg2j";

		public static UI_TimeNode CreateInstance()
		{
			return (UI_TimeNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "TimeNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(1);
			// m_icon here is a GImage child field, declared on this class and read from child
			// index 2.
			this.m_icon = (FairyGUI.GImage)this.GetChildAt(2);
			this.m_timeLabel = (FairyGUI.GTextField)this.GetChildAt(3);
		}
	}
}
