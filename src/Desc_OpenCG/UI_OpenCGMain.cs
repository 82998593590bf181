/*
 * Wraps the OpenCGMain screen, binding twelve children by index. These are two SaNode containers,
 * the dialogue node, the save and ignore buttons, and six GGraph children. Five custom types are
 * nested here, so their extensions must be registered before this screen is created, or the
 * matching casts throw.
 */
namespace Desc_OpenCG
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;
	public class UI_OpenCGMain : GComponent
	{
		public UI_SmokeSaNode m_smokeSaNode;
		public UI_OpenCGSaNode m_openCGSaNode;
		public UI_OpenCGDialogueNode m_dialogueNode;
		public GGraph m_dialogueNodeWithIgnore;
		public GGraph m_dialogueNodeWithDown;
		public GGraph m_dialogueNodeWithLeft;
		public UI_SaveButton m_saveButton;
		public GGraph m_saveButton1;
		public GGraph m_saveButton2;
		public UI_IgnoreButton m_ignoreButton;
		public GGraph m_ignoreButton1;
		public GGraph m_ignoreButton2;
		public const string URL = "ui://953ej2jw114kf0";

		public static UI_OpenCGMain CreateInstance()
		{
			return (UI_OpenCGMain)UIPackage.CreateObject("Desc_OpenCG", "OpenCGMain");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_smokeSaNode = (UI_SmokeSaNode)GetChildAt(0);
			m_openCGSaNode = (UI_OpenCGSaNode)GetChildAt(1);
			m_dialogueNode = (UI_OpenCGDialogueNode)GetChildAt(2);
			// These three GGraph children, like the two that follow each button, are plain graphs
			// bound by index. Nothing in this class reads them.
			m_dialogueNodeWithIgnore = (GGraph)GetChildAt(3);
			m_dialogueNodeWithDown = (GGraph)GetChildAt(4);
			m_dialogueNodeWithLeft = (GGraph)GetChildAt(5);
			m_saveButton = (UI_SaveButton)GetChildAt(6);
			m_saveButton1 = (GGraph)GetChildAt(7);
			m_saveButton2 = (GGraph)GetChildAt(8);
			m_ignoreButton = (UI_IgnoreButton)GetChildAt(9);
			m_ignoreButton1 = (GGraph)GetChildAt(10);
			m_ignoreButton2 = (GGraph)GetChildAt(11);
		}
	}
}
