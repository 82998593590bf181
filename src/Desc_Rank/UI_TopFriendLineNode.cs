using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{			
	/// <summary>
	/// Binds a line node. Controller 0 switches the label colour state, and two images and a text
	/// field are read from children 0 to 2 after the base build.
	/// </summary>
	public class UI_TopFriendLineNode : GComponent
	{
		public Controller m_labelColor;
		public GImage m_n20;
		public GImage m_n21;
		public GTextField m_n22;
		public const string URL = "ui://eoglv0npk7ih1e";

		public static UI_TopFriendLineNode CreateInstance()
		{
			return (UI_TopFriendLineNode)UIPackage.CreateObject("Desc_Rank", "TopFriendLineNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_labelColor = GetControllerAt(0);
			m_n20 = (GImage)GetChildAt(0);
			m_n21 = (GImage)GetChildAt(1);
			m_n22 = (GTextField)GetChildAt(2);
		}
	}
}
