/*
 * Binds the Desc_Base confirm button to one controller and five children: a background, a title, a
 * second text, a resource icon and a count label, read by index.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_ConfirmButton : GButton
	{
		public Controller m_status;
		public GImage m_background;
		public GTextField m_title;
		public GTextField m_titleText;
		public GLoader m_resourceIcon;
		public GTextField m_countLabel;
		public const string URL = "ui://rism5asz745ib";
		
		public UI_ConfirmButton()
		{
		}
		
		/// <summary>
		/// The cast holds only if the class registered for this URL is this class or derives from
		/// it.
		/// </summary>
		public static UI_ConfirmButton CreateInstance()
		{
			return (UI_ConfirmButton)UIPackage.CreateObject("Desc_Base", "ConfirmButton");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_status = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
			m_titleText = (GTextField)GetChildAt(2);
			m_resourceIcon = (GLoader)GetChildAt(3);
			m_countLabel = (GTextField)GetChildAt(4);
		}
	}
}
