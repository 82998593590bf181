/*
 * Has the same five-graph layout as UI_GuideMaskNode, but is built as a GButton, which gives it
 * button behaviour such as click handling. Its fields are filled by index during construction.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_GuideTouchNode : GButton
	{
		public GGraph m_n1;
		public GGraph m_n2;
		public GGraph m_n3;
		public GGraph m_n4;
		public GGraph m_window;
		public const string URL = "ui://rism5asz745ih";
		
		public UI_GuideTouchNode()
		{
		}
		
		public static UI_GuideTouchNode CreateInstance()
		{
			return (UI_GuideTouchNode)UIPackage.CreateObject("Desc_Base", "GuideTouchNode");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_n1 = (GGraph)GetChildAt(0);
			m_n2 = (GGraph)GetChildAt(1);
			m_n3 = (GGraph)GetChildAt(2);
			m_n4 = (GGraph)GetChildAt(3);
			m_window = (GGraph)GetChildAt(4);
		}
	}
}
