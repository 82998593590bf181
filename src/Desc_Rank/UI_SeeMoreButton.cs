using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{			
	/// <summary>
	/// Typed wrapper for a button that extends GButton. Its background image and title text are
	/// read from children 0 and 1 after the base button setup.
	/// </summary>
	public class UI_SeeMoreButton : GButton
	{
		public GImage m_background;
		public GTextField m_title;
		public const string URL = "ui://eoglv0npdln0o";

		public static UI_SeeMoreButton CreateInstance()
		{
			return (UI_SeeMoreButton)UIPackage.CreateObject("Desc_Rank", "SeeMoreButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
		}
	}
}
