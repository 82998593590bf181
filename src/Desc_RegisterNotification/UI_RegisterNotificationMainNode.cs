/*
 * Outer holder for the register prompt. Its only bound part, child 0, is the UI_RegisterNode
 * panel, read after the base build.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_RegisterNotification
{			
	public class UI_RegisterNotificationMainNode : GComponent
	{
		public UI_RegisterNode m_node;
		public const string URL = "ui://wjj0ipuykaci0";

		public static UI_RegisterNotificationMainNode CreateInstance()
		{
			return (UI_RegisterNotificationMainNode)UIPackage.CreateObject("Desc_RegisterNotification", "RegisterNotificationMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_node = (UI_RegisterNode)GetChildAt(0);
		}
	}
}
