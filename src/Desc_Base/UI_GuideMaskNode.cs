/*
 * Binds the Desc_Base guide mask to five graph children, four numbered pieces and a window, read
 * by index. UI_GuideNodeLayer uses it as its background, and UI_GuideTouchNode has the same child
 * layout.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_GuideMaskNode : GComponent
	{
		public GGraph m_n1;
		public GGraph m_n2;
		public GGraph m_n3;
		public GGraph m_n4;
		public GGraph m_window;
		public const string URL = "ui://rism5asz745if";
		
		public UI_GuideMaskNode()
		{
		}
		
		public static UI_GuideMaskNode CreateInstance()
		{
			return (UI_GuideMaskNode)UIPackage.CreateObject("Desc_Base", "GuideMaskNode");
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
