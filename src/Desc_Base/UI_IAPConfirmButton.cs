/*
 * Binds the Desc_Base purchase confirm button to a background image and two text fields, which are
 * children 0 to 2. It serves as the confirm button inside UI_IAPAlertNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_IAPConfirmButton : GButton
	{
		public GImage m_background;
		public GTextField m_n1;
		public GTextField m_title;
		public const string URL = "ui://rism5aszarm21a";
		
		public UI_IAPConfirmButton()
		{
		}
		
		public static UI_IAPConfirmButton CreateInstance()
		{
			return (UI_IAPConfirmButton)UIPackage.CreateObject("Desc_Base", "IAPConfirmButton");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_background = (GImage)GetChildAt(0);
			m_n1 = (GTextField)GetChildAt(1);
			m_title = (GTextField)GetChildAt(2);
		}
	}
}
