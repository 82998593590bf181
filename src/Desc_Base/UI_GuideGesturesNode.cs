/*
 * Wraps the Desc_Base gesture guide and exposes its first child as a UI_GesturesMainNode. That
 * cast relies on the binder's registration of UI_GesturesMainNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_GuideGesturesNode : GComponent
	{
		public UI_GesturesMainNode m_gesturesNode;
		public const string URL = "ui://rism5asz745ii";
		
		public UI_GuideGesturesNode()
		{
		}
		
		public static UI_GuideGesturesNode CreateInstance()
		{
			return (UI_GuideGesturesNode)UIPackage.CreateObject("Desc_Base", "GuideGesturesNode");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_gesturesNode = (UI_GesturesMainNode)GetChildAt(0);
		}
	}
}
