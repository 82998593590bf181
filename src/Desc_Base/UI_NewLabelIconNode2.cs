/*
 * Binds a Desc_Base component whose only child is a graph at index 0, unlike UI_NewLabelIconNode,
 * which holds a movie clip there.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_NewLabelIconNode2 : GComponent
	{
		public GGraph m_saNode;
		public const string URL = "ui://rism5asz745iv";
		
		public UI_NewLabelIconNode2()
		{
		}
		
		public static UI_NewLabelIconNode2 CreateInstance()
		{
			return (UI_NewLabelIconNode2)UIPackage.CreateObject("Desc_Base", "NewLabelIconNode2");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_saNode = (GGraph)GetChildAt(0);
		}
	}
}
