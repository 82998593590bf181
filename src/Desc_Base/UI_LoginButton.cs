/*
 * Binds the Desc_Base login button to two controllers and eleven children, all read by index
 * during construction. The children include two GGroups, at indexes 5 and 10, and each group
 * counts as a child itself.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_LoginButton : GButton
	{
		public Controller m_iconStatus;
		public Controller m_status;
		public GLoader m_background;
		public GLoader m_icon;
		public GTextField m_title;
		public GImage m_safeIcon;
		public GTextField m_safeLabel;
		public GGroup m_safeGroup;
		public GImage m_gemBackground;
		public GLoader m_icon2;
		public GTextField m_freeTitle;
		public GTextField m_countLabel;
		public GGroup m_freeGroup;
		public const string URL = "ui://rism5aszv2m116";
		
		public UI_LoginButton()
		{
		}
		
		public static UI_LoginButton CreateInstance()
		{
			return (UI_LoginButton)UIPackage.CreateObject("Desc_Base", "LoginButton");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			// iconStatus is controller 0 and status is controller 1. Both have the same type, so
			// swapping them in the editor raises no error and silently binds each field to the
			// wrong controller.
			m_iconStatus = GetControllerAt(0);
			m_status = GetControllerAt(1);
			m_background = (GLoader)GetChildAt(0);
			m_icon = (GLoader)GetChildAt(1);
			m_title = (GTextField)GetChildAt(2);
			m_safeIcon = (GImage)GetChildAt(3);
			m_safeLabel = (GTextField)GetChildAt(4);
			m_safeGroup = (GGroup)GetChildAt(5);
			m_gemBackground = (GImage)GetChildAt(6);
			m_icon2 = (GLoader)GetChildAt(7);
			m_freeTitle = (GTextField)GetChildAt(8);
			m_countLabel = (GTextField)GetChildAt(9);
			m_freeGroup = (GGroup)GetChildAt(10);
		}
	}
}
