/*
 * Wraps one rank row so its parts can be reached as typed fields. When FairyGUI builds the
 * component from its package data, ConstructFromXML lets the base class create the children first
 * and then picks them up by position. The row holds two backgrounds, a rank icon, an avatar
 * button, a name, three team slots separated by line images, and a cup node. One controller
 * switches the row's states.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{			
	public class UI_RankCellNode : GComponent
	{
		public Controller m_status;
		public UI_RankBackground m_background;
		public GImage m_brackground1;
		public GComponent m_rankIcon;
		public GImage m_line1;
		public GButton m_avatar;
		public GTextField m_nameLabel;
		public GImage m_line2;
		public GComponent m_team1;
		public GImage m_line3;
		public GComponent m_team2;
		public GImage m_line4;
		public GComponent m_team3;
		public GImage m_line5;
		public UI_RankCupNode m_cupNode;
		public const string URL = "ui://eoglv0npuj1jf";

		public static UI_RankCellNode CreateInstance()
		{
			return (UI_RankCellNode)UIPackage.CreateObject("Desc_Rank", "RankCellNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controllers have their own index list, so controller 0 and child 0 are unrelated.
			// Each child index must match the child order in the package component, or the cast
			// throws InvalidCastException.
			m_status = GetControllerAt(0);
			m_background = (UI_RankBackground)GetChildAt(0);
			m_brackground1 = (GImage)GetChildAt(1);
			m_rankIcon = (GComponent)GetChildAt(2);
			m_line1 = (GImage)GetChildAt(3);
			m_avatar = (GButton)GetChildAt(4);
			m_nameLabel = (GTextField)GetChildAt(5);
			m_line2 = (GImage)GetChildAt(6);
			m_team1 = (GComponent)GetChildAt(7);
			m_line3 = (GImage)GetChildAt(8);
			m_team2 = (GComponent)GetChildAt(9);
			m_line4 = (GImage)GetChildAt(10);
			m_team3 = (GComponent)GetChildAt(11);
			m_line5 = (GImage)GetChildAt(12);
			m_cupNode = (UI_RankCupNode)GetChildAt(13);
		}
	}
}
