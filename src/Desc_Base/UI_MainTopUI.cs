/*
 * Binds the Desc_Base top bar to a status controller and four children: the resource bar, the user
 * avatar and two shop buttons. Each child is cast to a UI_ class.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_MainTopUI : GComponent
	{
		public Controller m_status;
		public UI_ResourceTopUI m_resource;
		public UI_UserAvatarNode m_avatarNode;
		public UI_TopButton m_shopButton;
		public UI_TopHonourButton m_honourShopButton;
		public const string URL = "ui://rism5asz745in";
		
		public UI_MainTopUI()
		{
		}
		
		public static UI_MainTopUI CreateInstance()
		{
			return (UI_MainTopUI)UIPackage.CreateObject("Desc_Base", "MainTopUI");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_status = GetControllerAt(0);
			// These casts need each child's item to have been registered with a matching class
			// before this component is built.
			m_resource = (UI_ResourceTopUI)GetChildAt(0);
			m_avatarNode = (UI_UserAvatarNode)GetChildAt(1);
			m_shopButton = (UI_TopButton)GetChildAt(2);
			m_honourShopButton = (UI_TopHonourButton)GetChildAt(3);
		}
	}
}
