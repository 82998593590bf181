/*
 * Binds three GGraph children and one GLoader of a package component to fields by position;
 * UI_SelectModeNode casts its child at index 3 to this type.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_SelectMoveUpNode : GComponent
	{
		public GGraph m_dwon;
		public GLoader m_moveIcon;
		public GGraph m_up;
		public GGraph m_SpeciaNode;
		public const string URL = "ui://xdp1cklch53117";

		public static UI_SelectMoveUpNode CreateInstance()
		{
			return (UI_SelectMoveUpNode)UIPackage.CreateObject("Desc_AreaMap", "SelectMoveUpNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_dwon = (GGraph)GetChildAt( 0 );
		    m_moveIcon = (GLoader)GetChildAt( 1 );
		    m_up = (GGraph)GetChildAt( 2 );
		    m_SpeciaNode = (GGraph)GetChildAt( 3 );
		}
	}
}
