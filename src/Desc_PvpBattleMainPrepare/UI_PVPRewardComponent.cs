/*
 * Wraps the reward window: background, title parts, an OK button and a GList, bound from child
 * indices 0 to 4 in ConstructFromXML after the base setup.
 */
namespace Desc_PvpBattleMainPrepare
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;
	public class UI_PVPRewardComponent : GComponent
	{
		public GImage m_background;
		public GComponent m_titleBackground;
		public GTextField m_title;
		public GButton m_okButtoun;
		/// <summary>
		/// Typed only as GList here; the item type it holds comes from the package, not from this
		/// class.
		/// </summary>
		public GList m_rewardListNode;
		public const string URL = "ui://2xo4bx3okvdrp";

		public static UI_PVPRewardComponent CreateInstance()
		{
			return (UI_PVPRewardComponent)UIPackage.CreateObject("Desc_PvpBattleMainPrepare", "PVPRewardComponent");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_titleBackground = (GComponent)GetChildAt(1);
			m_title = (GTextField)GetChildAt(2);
			m_okButtoun = (GButton)GetChildAt(3);
			m_rewardListNode = (GList)GetChildAt(4);
		}
	}
}
