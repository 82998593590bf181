/*
 * Binds a prompt panel with a background image, content text, and cancel and OK buttons. These are
 * read from children 0 to 3 after the base class has built them; a child of another type there
 * makes the cast throw.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_RegisterNotification
{			
	public class UI_RegisterNode : GComponent
	{
		public GImage m_background;
		public GTextField m_contentLabel;
		public GButton m_cancelButton;
		public GButton m_okButton;
		public const string URL = "ui://wjj0ipuyn2fw2";

		public static UI_RegisterNode CreateInstance()
		{
			return (UI_RegisterNode)UIPackage.CreateObject("Desc_RegisterNotification", "RegisterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_contentLabel = (GTextField)GetChildAt(1);
			m_cancelButton = (GButton)GetChildAt(2);
			m_okButton = (GButton)GetChildAt(3);
		}
	}
}
