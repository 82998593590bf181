/*
 * Outer popup for rating. Child 0 is the rating panel and child 1 a close button, both read by
 * position after the base build.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rate
{			
	public class UI_RatePopupNode : GComponent
	{
		public UI_RateNode m_node;
		public GButton m_closeButton;
		public const string URL = "ui://liw81htlezo00";

		public static UI_RatePopupNode CreateInstance()
		{
			return (UI_RatePopupNode)UIPackage.CreateObject("Desc_Rate", "RatePopupNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_node = (UI_RateNode)GetChildAt(0);
			m_closeButton = (GButton)GetChildAt(1);
		}
	}
}
