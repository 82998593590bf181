using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rate
{			
	/// <summary>
	/// Typed star button for rating. It extends GButton, so button setup runs in the base build.
	/// Then controller 0 and the background and star images at children 0 and 1 are bound.
	/// </summary>
	public class UI_RateStarNode : GButton
	{
		public Controller m_status;
		public GImage m_background;
		public GImage m_star;
		public const string URL = "ui://liw81htlezo02";

		public static UI_RateStarNode CreateInstance()
		{
			return (UI_RateStarNode)UIPackage.CreateObject("Desc_Rate", "RateStarNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_star = (GImage)GetChildAt(1);
		}
	}
}
