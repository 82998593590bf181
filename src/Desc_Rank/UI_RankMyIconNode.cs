/*
 * Binds the rank icon used in the player's own row. Controller 0 is read first, then a cup
 * background, an icon component, a rank text and an image from children 0 to 3.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{			
	public class UI_RankMyIconNode : GComponent
	{
		public Controller m_status;
		public GImage m_cupBg;
		public GComponent m_rankIcon;
		public GTextField m_rankLabel;
		public GImage m_none;
		public const string URL = "ui://eoglv0npuj1ji";

		public static UI_RankMyIconNode CreateInstance()
		{
			return (UI_RankMyIconNode)UIPackage.CreateObject("Desc_Rank", "RankMyIconNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_cupBg = (GImage)GetChildAt(0);
			m_rankIcon = (GComponent)GetChildAt(1);
			m_rankLabel = (GTextField)GetChildAt(2);
			m_none = (GImage)GetChildAt(3);
		}
	}
}
