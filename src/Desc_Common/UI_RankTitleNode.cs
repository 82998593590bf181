/*
 * Binds the RankTitleNode from the Desc_Common package, exposing its two images at child indices 0
 * and 1.
 */
namespace Desc_Common
{
		public class UI_RankTitleNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage m_n2;
		public FairyGUI.GImage m_n3;
		public const string URL = "ui://xg7sz14v9a98g4x";

		public static UI_RankTitleNode CreateInstance()
		{
			return (UI_RankTitleNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "RankTitleNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_n2 = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_n3 = (FairyGUI.GImage)this.GetChildAt(1);
		}
	}
}
