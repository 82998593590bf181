/*
 * Binds the ShopCoverItem from the Desc_Common package, exposing its only child, an image, as
 * m_cover.
 */
namespace Desc_Common
{
		public class UI_ShopCoverItem : FairyGUI.GComponent
	{
		public FairyGUI.GImage m_cover;
		public const string URL = "ui://xg7sz14vld4rg4c";

		public static UI_ShopCoverItem CreateInstance()
		{
			return (UI_ShopCoverItem)FairyGUI.UIPackage.CreateObject("Desc_Common", "ShopCoverItem");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_cover = (FairyGUI.GImage)this.GetChildAt(0);
		}
	}
}
