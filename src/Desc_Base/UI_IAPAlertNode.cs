/*
 * Binds the Desc_Base purchase alert, which mirrors the six-child layout of UI_AlertNode. It has
 * no controller, uses a plain text content field and has a UI_IAPConfirmButton as its confirm
 * button.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_IAPAlertNode : GComponent
	{
		public GImage m_background;
		public GComponent m_background1;
		public GTextField m_titleLabel;
		public GTextField m_contentLabel;
		public UI_CancelButton m_cancelButton;
		public UI_IAPConfirmButton m_okButton;
		public const string URL = "ui://rism5aszarm219";
		
		public UI_IAPAlertNode()
		{
		}
		
		public static UI_IAPAlertNode CreateInstance()
		{
			return (UI_IAPAlertNode)UIPackage.CreateObject("Desc_Base", "IAPAlertNode");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_background = (GImage)GetChildAt(0);
			m_background1 = (GComponent)GetChildAt(1);
			m_titleLabel = (GTextField)GetChildAt(2);
			// This is a plain GTextField, unlike the rich text field at the same index in
			// UI_AlertNode.
			m_contentLabel = (GTextField)GetChildAt(3);
			m_cancelButton = (UI_CancelButton)GetChildAt(4);
			m_okButton = (UI_IAPConfirmButton)GetChildAt(5);
		}
	}
}
