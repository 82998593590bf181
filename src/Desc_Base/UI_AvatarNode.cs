/*
 * Binds the Desc_Base avatar button to typed fields for three controllers and six children, read
 * by index during construction. One of the children is a nested UI_NewIconNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_AvatarNode : GButton
	{
		public Controller m_status;
		public Controller m_hasNew;
		public Controller m_bgStatus;
		public GLoader m_background;
		public GLoader m_icon;
		public GLoader m_cover;
		public GGraph m_saNode;
		public GLoader m_socialIcon;
		public UI_NewIconNode m_newIcon;
		public const string URL = "ui://rism5asz745ix";
		
		public UI_AvatarNode()
		{
		}
		
		public static UI_AvatarNode CreateInstance()
		{
			return (UI_AvatarNode)UIPackage.CreateObject("Desc_Base", "AvatarNode");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			// Controller order follows the component definition: status is 0, hasNew is 1 and
			// bgStatus is 2. Inserting a controller in the editor shifts all three.
			m_status = GetControllerAt(0);
			m_hasNew = GetControllerAt(1);
			m_bgStatus = GetControllerAt(2);
			m_background = (GLoader)GetChildAt(0);
			m_icon = (GLoader)GetChildAt(1);
			m_cover = (GLoader)GetChildAt(2);
			m_saNode = (GGraph)GetChildAt(3);
			m_socialIcon = (GLoader)GetChildAt(4);
			m_newIcon = (UI_NewIconNode)GetChildAt(5);
		}
	}
}
