/*
 * Caches an order controller along with an icon loader and a label text. Controllers are indexed
 * separately from children, so the controller and the icon both use index 0.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_MatchRankIcon : GComponent
	{
		public Controller m_order;
		public GLoader m_icon;
		public GTextField m_label;
		public const string URL = "ui://xm0bjz54mvzxi";

		public static UI_MatchRankIcon CreateInstance()
		{
			return (UI_MatchRankIcon)UIPackage.CreateObject("Desc_Icon", "MatchRankIcon");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_order = GetControllerAt(0);
			m_icon = (GLoader)GetChildAt(0);
			m_label = (GTextField)GetChildAt(1);
		}
	}
}
