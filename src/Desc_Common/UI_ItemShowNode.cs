/*
 * Exposes the package's ItemShowNode button with child 0 as a background image and child 1 as an
 * icon loader, bound by position in ConstructFromXML after CreateInstance builds it.
 */
namespace Desc_Common
{
		public class UI_ItemShowNode : FairyGUI.GButton
	{
		public FairyGUI.GImage m_background;
		public FairyGUI.GLoader m_icon;
		public const string URL = "ui://xg7sz14velkwg3m";

		public static UI_ItemShowNode CreateInstance()
		{
			return (UI_ItemShowNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "ItemShowNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_icon = (FairyGUI.GLoader)this.GetChildAt(1);
		}
	}
}
