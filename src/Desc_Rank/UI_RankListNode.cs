/*
 * Binds a list container: the GList at child 0 and a graph at child 1, taken by position after the
 * base build.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{			
	public class UI_RankListNode : GComponent
	{
		public GList m_list;
		public GGraph m_n41;
		public const string URL = "ui://eoglv0npuj1jg";

		public static UI_RankListNode CreateInstance()
		{
			return (UI_RankListNode)UIPackage.CreateObject("Desc_Rank", "RankListNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_list = (GList)GetChildAt(0);
			m_n41 = (GGraph)GetChildAt(1);
		}
	}
}
