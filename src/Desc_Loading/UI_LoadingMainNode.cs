/*
 * Wraps the LoadingMainNode component of the Desc_Loading package so code can reach its controller
 * and 34 children through typed fields. CreateInstance builds the component from the package,
 * FairyGUI then calls ConstructFromXML, and that override fills every field by child position.
 * Until that call has run, the fields are null.
 */
namespace Desc_Loading
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;
	public class UI_LoadingMainNode : GComponent
	{
		public Controller m_status;
		public GLoader m_background;
		public GTextField m_whiteText1;
		public GTextField m_yellowText1;
		public GGroup m_textMove1;
		public GTextField m_whiteText2;
		public GTextField m_yellowText2;
		public GGroup m_textSkill1;
		public GGroup m_loading1Text;
		public GTextField m_text1;
		public GTextField m_text2;
		public GTextField m_text3;
		public GGroup m_loading2Text;
		public GTextField m_tips31;
		public GImage m_icon32;
		public GTextField m_tips3;
		public GImage m_fuelIcon;
		public GGroup m_tips3Grounp;
		public GTextField m_tips3_1;
		public GImage m_cdIcon;
		public GGroup m_tips3_1Grounp;
		public GGroup m_loading3Text;
		public GTextField m_tips4;
		public GGroup m_loading4Text;
		public GTextField m_tips5;
		public GGroup m_loading5Text;
		public GTextField m_n45;
		public GTextField m_n46;
		public GTextField m_n47;
		public GTextField m_n48;
		public GGroup m_loading7Text;
		public UI_BattleLoading m_outBattleLoading;
		public UI_LoadSaNode m_saNode;
		public GTextField m_loadingText;
		public GGroup m_loadGrounp;
		/// <summary>
		/// Address of the package item this class stands for. Registering the class under it with
		/// UIObjectFactory makes FairyGUI build this type instead of a plain GComponent.
		/// </summary>
		public const string URL = "ui://vc74fbrkkbg41";

		/// <summary>
		/// The package must already be added. The extension must also be registered before this
		/// call, or CreateObject yields a plain GComponent and the cast throws
		/// InvalidCastException.
		/// </summary>
		public static UI_LoadingMainNode CreateInstance()
		{
			return (UI_LoadingMainNode)UIPackage.CreateObject("Desc_Loading", "LoadingMainNode");
		}

		/// <summary>
		/// Children are taken by their index in the component's child list, so the indices must
		/// match the editor layout. Moving, adding or removing a child shifts them, and a cast then
		/// throws or binds the wrong object.
		/// </summary>
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controllers are indexed apart from children, so controller 0 and child 0 are
			// different objects.
			m_status = GetControllerAt(0);
			m_background = (GLoader)GetChildAt(0);
			m_whiteText1 = (GTextField)GetChildAt(1);
			m_yellowText1 = (GTextField)GetChildAt(2);
			m_textMove1 = (GGroup)GetChildAt(3);
			m_whiteText2 = (GTextField)GetChildAt(4);
			m_yellowText2 = (GTextField)GetChildAt(5);
			m_textSkill1 = (GGroup)GetChildAt(6);
			m_loading1Text = (GGroup)GetChildAt(7);
			m_text1 = (GTextField)GetChildAt(8);
			m_text2 = (GTextField)GetChildAt(9);
			m_text3 = (GTextField)GetChildAt(10);
			m_loading2Text = (GGroup)GetChildAt(11);
			m_tips31 = (GTextField)GetChildAt(12);
			m_icon32 = (GImage)GetChildAt(13);
			m_tips3 = (GTextField)GetChildAt(14);
			m_fuelIcon = (GImage)GetChildAt(15);
			m_tips3Grounp = (GGroup)GetChildAt(16);
			m_tips3_1 = (GTextField)GetChildAt(17);
			m_cdIcon = (GImage)GetChildAt(18);
			m_tips3_1Grounp = (GGroup)GetChildAt(19);
			m_loading3Text = (GGroup)GetChildAt(20);
			m_tips4 = (GTextField)GetChildAt(21);
			m_loading4Text = (GGroup)GetChildAt(22);
			m_tips5 = (GTextField)GetChildAt(23);
			m_loading5Text = (GGroup)GetChildAt(24);
			m_n45 = (GTextField)GetChildAt(25);
			m_n46 = (GTextField)GetChildAt(26);
			m_n47 = (GTextField)GetChildAt(27);
			m_n48 = (GTextField)GetChildAt(28);
			m_loading7Text = (GGroup)GetChildAt(29);
			// These two nested custom components need their own extensions registered before this
			// component is created, or these casts fail.
			m_outBattleLoading = (UI_BattleLoading)GetChildAt(30);
			m_saNode = (UI_LoadSaNode)GetChildAt(31);
			m_loadingText = (GTextField)GetChildAt(32);
			m_loadGrounp = (GGroup)GetChildAt(33);
		}
	}
}
