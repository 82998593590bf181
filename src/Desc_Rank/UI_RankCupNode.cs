/*
 * Typed wrapper for the cup badge used inside rank rows. After the base build, its background
 * image, title text and icon loader are taken from children 0, 1 and 2, in that order.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{			
	public class UI_RankCupNode : GComponent
	{
		public GImage m_cupBg;
		public GTextField m_title;
		public GLoader m_cupIcon;
		public const string URL = "ui://eoglv0npuj1je";

		public static UI_RankCupNode CreateInstance()
		{
			return (UI_RankCupNode)UIPackage.CreateObject("Desc_Rank", "RankCupNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_cupBg = (GImage)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
			m_cupIcon = (GLoader)GetChildAt(2);
		}
	}
}
