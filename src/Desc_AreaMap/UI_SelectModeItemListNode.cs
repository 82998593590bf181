/*
 * Binds five GLoader slots, a GGraph and two transitions of a list component to fields. Children
 * and transitions come from separate indexed lists, so m_item0 and m_selectMoveAnimation both use
 * index 0.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_SelectModeItemListNode : GComponent
	{
		public GLoader m_item0;
		public GLoader m_item1;
		public GLoader m_item2;
		public GLoader m_item3;
		public GLoader m_item4;
		public GGraph m_tempNode;
		public Transition m_selectMoveAnimation;
		public Transition m_stopAnimation;
		public const string URL = "ui://xdp1cklclado13";

		public static UI_SelectModeItemListNode CreateInstance()
		{
			return (UI_SelectModeItemListNode)UIPackage.CreateObject("Desc_AreaMap", "SelectModeItemListNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_item0 = (GLoader)GetChildAt( 0 );
		    m_item1 = (GLoader)GetChildAt( 1 );
		    m_item2 = (GLoader)GetChildAt( 2 );
		    m_item3 = (GLoader)GetChildAt( 3 );
		    m_item4 = (GLoader)GetChildAt( 4 );
		    m_tempNode = (GGraph)GetChildAt( 5 );
		    // Transition indices 0 and 1 follow the order in which the transitions are saved in
		    // the package.
		    m_selectMoveAnimation = GetTransitionAt( 0 );
		    m_stopAnimation = GetTransitionAt( 1 );
		}
	}
}
