/*
 * Typed wrapper for the RegisteredNode panel, holding its backgrounds, title, icon, tip labels and
 * groups, and two buttons. ConstructFromXML binds all 17 children by position after the base
 * setup, so the field order mirrors the editor's child order.
 */
namespace Desc_Login
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;
	public class UI_RegisteredNode : GComponent
	{
		public GImage m_background;
		public GComponent m_titleBackground;
		public GTextField m_title;
		public GImage m_background1;
		public GImage m_icon;
		public GTextField m_tipsLabel0;
		public GImage m_n9;
		public GTextField m_n12;
		public GGroup m_tipsLabel1;
		public GImage m_n10;
		public GTextField m_n13;
		public GGroup m_tipsLabel2;
		public GImage m_n11;
		public GTextField m_n14;
		public GGroup m_tipsLabel3;
		public GButton m_facebookButton;
		public UI_GuestButtonNode m_guestsButton;
		public const string URL = "ui://qws65bnecl7cl";

		public static UI_RegisteredNode CreateInstance()
		{
			return (UI_RegisteredNode)UIPackage.CreateObject("Desc_Login", "RegisteredNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// A child whose type differs from its cast throws InvalidCastException here, and every
			// field after it stays null.
			m_background = (GImage)GetChildAt(0);
			m_titleBackground = (GComponent)GetChildAt(1);
			m_title = (GTextField)GetChildAt(2);
			m_background1 = (GImage)GetChildAt(3);
			m_icon = (GImage)GetChildAt(4);
			m_tipsLabel0 = (GTextField)GetChildAt(5);
			m_n9 = (GImage)GetChildAt(6);
			m_n12 = (GTextField)GetChildAt(7);
			m_tipsLabel1 = (GGroup)GetChildAt(8);
			m_n10 = (GImage)GetChildAt(9);
			m_n13 = (GTextField)GetChildAt(10);
			m_tipsLabel2 = (GGroup)GetChildAt(11);
			m_n11 = (GImage)GetChildAt(12);
			m_n14 = (GTextField)GetChildAt(13);
			m_tipsLabel3 = (GGroup)GetChildAt(14);
			// Child 15 stays a plain GButton. Child 16 is a GuestButtonNode, so
			// Desc_LoginBinder.BindAll must have run before this panel is created.
			m_facebookButton = (GButton)GetChildAt(15);
			m_guestsButton = (UI_GuestButtonNode)GetChildAt(16);
		}
	}
}
