/*
 * Binds the Desc_Base guide layer, which reads ten children by index and nests the guide mask, the
 * NPC dialog box, the touch guide and the gesture guide among them. Several children are cast to
 * UI_ classes, so each of those casts needs the binder to have registered a matching class for
 * that child's item.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_GuideNodeLayer : GComponent
	{
		public UI_GuideMaskNode m_background;
		public UI_NpcDialogBoxNode m_npcDialogBoxNode;
		public GGraph m_npcDialogBoxNode1;
		public GGraph m_npcDialogBoxNode2;
		public GImage m_npcNode;
		public GGraph m_tempNpcNode;
		public GGraph m_tempNpcNode1;
		public GGraph m_tempNpcNode3;
		public UI_GuideTouchNode m_touchGuideNode;
		public UI_GuideGesturesNode m_guideGesture;
		public const string URL = "ui://rism5asz745ie";
		
		public UI_GuideNodeLayer()
		{
		}
		
		public static UI_GuideNodeLayer CreateInstance()
		{
			return (UI_GuideNodeLayer)UIPackage.CreateObject("Desc_Base", "GuideNodeLayer");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			// Child 0 is the bottom-most entry in the display list, so the mask sits beneath the
			// dialog and the guides.
			m_background = (UI_GuideMaskNode)GetChildAt(0);
			m_npcDialogBoxNode = (UI_NpcDialogBoxNode)GetChildAt(1);
			m_npcDialogBoxNode1 = (GGraph)GetChildAt(2);
			m_npcDialogBoxNode2 = (GGraph)GetChildAt(3);
			m_npcNode = (GImage)GetChildAt(4);
			m_tempNpcNode = (GGraph)GetChildAt(5);
			m_tempNpcNode1 = (GGraph)GetChildAt(6);
			m_tempNpcNode3 = (GGraph)GetChildAt(7);
			m_touchGuideNode = (UI_GuideTouchNode)GetChildAt(8);
			m_guideGesture = (UI_GuideGesturesNode)GetChildAt(9);
		}
	}
}
