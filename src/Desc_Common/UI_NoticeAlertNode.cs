/*
 * Outer notice panel that pairs a UI_NoticeAlertMainNode at child 0 with a UI_CloseButton at child
 * 1.
 */
namespace Desc_Common
{
		public class UI_NoticeAlertNode : FairyGUI.GComponent
	{
		public UI_NoticeAlertMainNode m_node;
		public UI_CloseButton m_closeButton;
		public const string URL = "ui://xg7sz14vate1g3c";

		public static UI_NoticeAlertNode CreateInstance()
		{
			return (UI_NoticeAlertNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "NoticeAlertNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Both casts require the package to have built these children as the generated
			// classes, or construction throws InvalidCastException.
			this.m_node = (UI_NoticeAlertMainNode)this.GetChildAt(0);
			this.m_closeButton = (UI_CloseButton)this.GetChildAt(1);
		}
	}
}
