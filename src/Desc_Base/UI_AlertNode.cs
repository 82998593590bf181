/*
 * Binds the Desc_Base alert dialog to typed fields for one controller and six children, taken by
 * position when FairyGUI constructs it. Callers can then reach the title, the rich-text content
 * and both buttons directly.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_AlertNode : GComponent
	{
		public Controller m_AlertStatus;
		public GImage m_background;
		public GComponent m_background1;
		public GTextField m_titleLabel;
		public GRichTextField m_contentLabel;
		public UI_CancelButton m_cancelButton;
		public UI_ConfirmButton m_okButton;
		public const string URL = "ui://rism5asz745i1";
		
		public UI_AlertNode()
		{
		}
		
		public static UI_AlertNode CreateInstance()
		{
			return (UI_AlertNode)UIPackage.CreateObject("Desc_Base", "AlertNode");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			// Controllers are indexed separately from children, so index 0 here and index 0 below
			// refer to different lists.
			m_AlertStatus = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_background1 = (GComponent)GetChildAt(1);
			m_titleLabel = (GTextField)GetChildAt(2);
			m_contentLabel = (GRichTextField)GetChildAt(3);
			m_cancelButton = (UI_CancelButton)GetChildAt(4);
			m_okButton = (UI_ConfirmButton)GetChildAt(5);
		}
	}
}
