/*
 * Binds the Desc_Base cost button to a status controller, a background, a resource icon, a cost
 * label, a group and a free label, all read by index.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_CostBlueButton : GButton
	{
		public Controller m_status;
		public GImage m_background;
		public GLoader m_resource;
		public GTextField m_costLabel;
		public GGroup m_cost;
		public GTextField m_freeLabel;
		public const string URL = "ui://rism5asznboy18";
		
		public UI_CostBlueButton()
		{
		}
		
		public static UI_CostBlueButton CreateInstance()
		{
			return (UI_CostBlueButton)UIPackage.CreateObject("Desc_Base", "CostBlueButton");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_status = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_resource = (GLoader)GetChildAt(1);
			m_costLabel = (GTextField)GetChildAt(2);
			// A GGroup is itself an entry in the child list, so it takes an index alongside the
			// other objects.
			m_cost = (GGroup)GetChildAt(3);
			m_freeLabel = (GTextField)GetChildAt(4);
		}
	}
}
