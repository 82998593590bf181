/*
 * Binds the Desc_Base gesture component to its icon image and an effect graph, which are children
 * 0 and 1. UI_GuideGesturesNode holds one of these as its only field.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_GesturesMainNode : GComponent
	{
		public GImage m_gestureIcon;
		public GGraph m_effectSa;
		public const string URL = "ui://rism5aszgklk15";
		
		public UI_GesturesMainNode()
		{
		}
		
		public static UI_GesturesMainNode CreateInstance()
		{
			return (UI_GesturesMainNode)UIPackage.CreateObject("Desc_Base", "GesturesMainNode");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_gestureIcon = (GImage)GetChildAt(0);
			m_effectSa = (GGraph)GetChildAt(1);
		}
	}
}
