/*
 * Binds a reward panel component to fields: one controller, background and title pieces, a count
 * label, a group, a reward list and a tips label.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_FriendBossRewardNode : GComponent
	{
		public Controller m_status;
		public GImage m_background;
		public GComponent m_ribbonTitleBg;
		public GTextField m_titleLabel;
		public GTextField m_countLabel;
		public GGroup m_grounp;
		public GList m_rewards;
		public GTextField m_tipsLabel;
		public const string URL = "ui://xdp1cklcg4t31x";

		public static UI_FriendBossRewardNode CreateInstance()
		{
			return (UI_FriendBossRewardNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossRewardNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    // Each index follows the child order saved in the package. Reordering children there
		    // shifts every binding below and can make these casts throw.
		    m_status = GetControllerAt( 0 );
		    m_background = (GImage)GetChildAt( 0 );
		    m_ribbonTitleBg = (GComponent)GetChildAt( 1 );
		    m_titleLabel = (GTextField)GetChildAt( 2 );
		    m_countLabel = (GTextField)GetChildAt( 3 );
		    m_grounp = (GGroup)GetChildAt( 4 );
		    m_rewards = (GList)GetChildAt( 5 );
		    m_tipsLabel = (GTextField)GetChildAt( 6 );
		}
	}
}
