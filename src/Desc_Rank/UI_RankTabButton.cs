using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{			
	/// <summary>
	/// Typed wrapper for a tab button. It extends GButton, so the base build keeps the button's own
	/// setup. After that, controller 0, the icon loader at child 0 and the title text at child 1
	/// are bound.
	/// </summary>
	public class UI_RankTabButton : GButton
	{
		public Controller m_status;
		public GLoader m_icon;
		public GTextField m_title;
		public const string URL = "ui://eoglv0npuj1j6";

		public static UI_RankTabButton CreateInstance()
		{
			return (UI_RankTabButton)UIPackage.CreateObject("Desc_Rank", "RankTabButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_icon = (GLoader)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
		}
	}
}
