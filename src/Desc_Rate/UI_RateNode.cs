using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rate
{			
	/// <summary>
	/// Binds the rating panel. Backgrounds, a title, tips text and a rate button come first, then
	/// five star buttons. Every part is read by child index after the base class has created the
	/// children.
	/// </summary>
	public class UI_RateNode : GComponent
	{
		public GImage m_background1;
		public GComponent m_titleBackground;
		public GImage m_background;
		public GTextField m_title;
		public GTextField m_tips;
		public GButton m_rateBtn;
		public UI_RateStarNode m_star5;
		public UI_RateStarNode m_star4;
		public UI_RateStarNode m_star3;
		public UI_RateStarNode m_star2;
		public UI_RateStarNode m_star1;
		public const string URL = "ui://liw81htln2fw3";

		public static UI_RateNode CreateInstance()
		{
			return (UI_RateNode)UIPackage.CreateObject("Desc_Rate", "RateNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background1 = (GImage)GetChildAt(0);
			m_titleBackground = (GComponent)GetChildAt(1);
			m_background = (GImage)GetChildAt(2);
			m_title = (GTextField)GetChildAt(3);
			m_tips = (GTextField)GetChildAt(4);
			m_rateBtn = (GButton)GetChildAt(5);
			// Stars are bound in descending order, from star 5 at child 6 down to star 1 at child
			// 10. So star n is child 11 − n: for star 3, 11 − 3 = 8.
			m_star5 = (UI_RateStarNode)GetChildAt(6);
			m_star4 = (UI_RateStarNode)GetChildAt(7);
			m_star3 = (UI_RateStarNode)GetChildAt(8);
			m_star2 = (UI_RateStarNode)GetChildAt(9);
			m_star1 = (UI_RateStarNode)GetChildAt(10);
		}
	}
}
