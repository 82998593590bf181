/*
 * Binds the NoticeAlertMainNode from the Desc_Common package: a background image, a second
 * background component, a title text field and a content component, taken from children 0 to 3.
 */
namespace Desc_Common
{
		public class UI_NoticeAlertMainNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage m_background;
		public FairyGUI.GComponent m_background1;
		public FairyGUI.GTextField m_titleLabel;
		public FairyGUI.GComponent m_content;
		public const string URL = "ui://xg7sz14vemofg4w";

		public static UI_NoticeAlertMainNode CreateInstance()
		{
			return (UI_NoticeAlertMainNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "NoticeAlertMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_background1 = (FairyGUI.GComponent)this.GetChildAt(1);
			this.m_titleLabel = (FairyGUI.GTextField)this.GetChildAt(2);
			// m_content is typed only as GComponent, so callers reach its own children through the
			// general FairyGUI child lookups.
			this.m_content = (FairyGUI.GComponent)this.GetChildAt(3);
		}
	}
}
