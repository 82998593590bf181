/*
 * Binds the Desc_Base mask component to a status controller, an icon loader and a graph
 * background, all read by index.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_CommonMaskNode : GComponent
	{
		public Controller m_status;
		public GLoader m_icon;
		public GGraph m_background;
		public const string URL = "ui://rism5asz745is";
		
		public UI_CommonMaskNode()
		{
		}
		
		public static UI_CommonMaskNode CreateInstance()
		{
			return (UI_CommonMaskNode)UIPackage.CreateObject("Desc_Base", "CommonMaskNode");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			// If the editor reorders the children so that a different type sits at one of these
			// indexes, the cast throws InvalidCastException.
			m_status = GetControllerAt(0);
			m_icon = (GLoader)GetChildAt(0);
			m_background = (GGraph)GetChildAt(1);
		}
	}
}
