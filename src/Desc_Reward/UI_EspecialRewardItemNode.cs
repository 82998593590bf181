/*
 * Binds one special reward entry. Controller 0 switches its state, and a background, a name, an
 * icon loader and a count text are read from children 0 to 3 after the base build.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Reward
{			
	public class UI_EspecialRewardItemNode : GComponent
	{
		public Controller m_status;
		public GImage m_background;
		public GTextField m_nameLabel;
		public GLoader m_icon;
		public GTextField m_countLabel;
		public const string URL = "ui://5a4hmi8txpf8w";

		public static UI_EspecialRewardItemNode CreateInstance()
		{
			return (UI_EspecialRewardItemNode)UIPackage.CreateObject("Desc_Reward", "EspecialRewardItemNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_nameLabel = (GTextField)GetChildAt(1);
			m_icon = (GLoader)GetChildAt(2);
			m_countLabel = (GTextField)GetChildAt(3);
		}
	}
}
