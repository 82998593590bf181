/*
 * Binds one NPC speech bubble from Desc_Base to a status controller, a background image, rich
 * text, a subscript image and a graph, all read by index. UI_NpcDialogBoxNode holds four of these.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_NpcDialogNode : GComponent
	{
		public Controller m_status;
		public GImage m_textBackground;
		public GRichTextField m_npcText;
		public GImage m_subscript;
		public GGraph m_subscriptTemp;
		public const string URL = "ui://rism5aszrb3a1g";
		
		public UI_NpcDialogNode()
		{
		}
		
		public static UI_NpcDialogNode CreateInstance()
		{
			return (UI_NpcDialogNode)UIPackage.CreateObject("Desc_Base", "NpcDialogNode");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_status = GetControllerAt(0);
			m_textBackground = (GImage)GetChildAt(0);
			m_npcText = (GRichTextField)GetChildAt(1);
			m_subscript = (GImage)GetChildAt(2);
			m_subscriptTemp = (GGraph)GetChildAt(3);
		}
	}
}
