/*
 * Typed wrapper for one reward item. After the base setup, ConstructFromXML binds a background
 * image, a GLoader icon and two text fields, a count and a title, from child indices 0 to 3.
 */
namespace Desc_PvpBattleMainPrepare
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;

	public class UI_PVPRewardItemNode : GComponent
	{
		public GImage m_background;
		public GLoader m_icon;
		public GTextField m_countLabel;
		public GTextField m_titleLabel1;
		public const string URL = "ui://2xo4bx3okvdrs";

		public static UI_PVPRewardItemNode CreateInstance()
		{
			return (UI_PVPRewardItemNode)UIPackage.CreateObject("Desc_PvpBattleMainPrepare", "PVPRewardItemNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_icon = (GLoader)GetChildAt(1);
			m_countLabel = (GTextField)GetChildAt(2);
			m_titleLabel1 = (GTextField)GetChildAt(3);
		}
	}
}
