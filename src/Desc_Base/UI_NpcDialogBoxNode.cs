/*
 * Binds the Desc_Base NPC dialog box to a status controller and four UI_NpcDialogNode children:
 * left, right and a short variant of each, read by index.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_NpcDialogBoxNode : GComponent
	{
		public Controller m_status;
		public UI_NpcDialogNode m_left;
		public UI_NpcDialogNode m_right;
		public UI_NpcDialogNode m_leftShort;
		public UI_NpcDialogNode m_rightShort;
		public const string URL = "ui://rism5asz745ig";
		
		public UI_NpcDialogBoxNode()
		{
		}
		
		public static UI_NpcDialogBoxNode CreateInstance()
		{
			return (UI_NpcDialogBoxNode)UIPackage.CreateObject("Desc_Base", "NpcDialogBoxNode");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			// All four children share one type, so reordering them in the editor fails no cast but
			// binds the wrong variant to each field.
			m_status = GetControllerAt(0);
			m_left = (UI_NpcDialogNode)GetChildAt(0);
			m_right = (UI_NpcDialogNode)GetChildAt(1);
			m_leftShort = (UI_NpcDialogNode)GetChildAt(2);
			m_rightShort = (UI_NpcDialogNode)GetChildAt(3);
		}
	}
}
