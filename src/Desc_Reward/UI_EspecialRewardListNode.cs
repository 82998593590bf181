/*
 * Binds a reward list container: the GList at child 0 and a graph at child 1, read by position
 * after the base build.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Reward
{			
	public class UI_EspecialRewardListNode : GComponent
	{
		public GList m_list;
		public GGraph m_n5;
		public const string URL = "ui://5a4hmi8txpf8v";

		public static UI_EspecialRewardListNode CreateInstance()
		{
			return (UI_EspecialRewardListNode)UIPackage.CreateObject("Desc_Reward", "EspecialRewardListNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_list = (GList)GetChildAt(0);
			m_n5 = (GGraph)GetChildAt(1);
		}
	}
}
