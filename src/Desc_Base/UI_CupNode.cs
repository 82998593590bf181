/*
 * Binds the Desc_Base cup label, a GLabel subclass, to its status controller, background image,
 * title text and icon loader, read by index.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_CupNode : GLabel
	{
		public Controller m_status;
		public GImage m_cupBg;
		public GTextField m_title;
		public GLoader m_cupIcon;
		public const string URL = "ui://rism5asz745iy";
		
		/// <summary>
		/// The plain constructor leaves every field null, and only construction from package data
		/// fills them.
		/// </summary>
		public UI_CupNode()
		{
		}
		
		public static UI_CupNode CreateInstance()
		{
			return (UI_CupNode)UIPackage.CreateObject("Desc_Base", "CupNode");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_status = GetControllerAt(0);
			m_cupBg = (GImage)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
			m_cupIcon = (GLoader)GetChildAt(2);
		}
	}
}
