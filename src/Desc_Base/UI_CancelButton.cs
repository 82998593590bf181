/*
 * Gives the Desc_Base cancel button typed access to its background image and title text, which are
 * children 0 and 1. It serves as the cancel button of both alert dialogs.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_CancelButton : GButton
	{
		public GImage m_background;
		public GTextField m_title;
		public const string URL = "ui://rism5asz745ia";
		
		public UI_CancelButton()
		{
		}
		
		public static UI_CancelButton CreateInstance()
		{
			return (UI_CancelButton)UIPackage.CreateObject("Desc_Base", "CancelButton");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_background = (GImage)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
		}
	}
}
