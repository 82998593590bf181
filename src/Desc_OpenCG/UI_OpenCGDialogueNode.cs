/*
 * Wraps OpenCGDialogueNode, binding its first controller as m_type and four children: two text
 * layouts and two icons. The child casts rely on DialogueTextNode, DialogueTextNode1, DialogueIcon
 * and DialogueIcon2 being registered by Desc_OpenCGBinder before this node is created.
 */
namespace Desc_OpenCG
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;
	public class UI_OpenCGDialogueNode : GComponent
	{
		public Controller m_type;
		public UI_DialogueTextNode m_diglogueNode;
		public UI_DialogueTextNode1 m_diglogueNode2;
		public UI_DialogueIcon m_leftIconNode;
		public UI_DialogueIcon2 m_downIcon;
		public const string URL = "ui://953ej2jw114kf1";

		public static UI_OpenCGDialogueNode CreateInstance()
		{
			return (UI_OpenCGDialogueNode)UIPackage.CreateObject("Desc_OpenCG", "OpenCGDialogueNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_type = GetControllerAt(0);
			m_diglogueNode = (UI_DialogueTextNode)GetChildAt(0);
			m_diglogueNode2 = (UI_DialogueTextNode1)GetChildAt(1);
			m_leftIconNode = (UI_DialogueIcon)GetChildAt(2);
			m_downIcon = (UI_DialogueIcon2)GetChildAt(3);
		}
	}
}
