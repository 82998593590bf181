/*
 * Binds nine children of an unlock panel component to fields, from background and title images
 * through the unlock text fields to a titled reward list, and uses no controllers.
 * UI_ModeUnlockPopupNode casts its first child to this type.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_ModeUnlockMainNode : GComponent
	{
		public GImage m_background;
		public GImage m_titleBg;
		public GTextField m_titleLabel;
		public GTextField m_unlockNeedLabel;
		public GTextField m_unlockLabel;
		public GImage m_listBg;
		public GImage m_listTitleBg;
		public GTextField m_listTitleLabel;
		public GList m_rewards;
		public const string URL = "ui://xdp1cklcosb54r";

		public static UI_ModeUnlockMainNode CreateInstance()
		{
			return (UI_ModeUnlockMainNode)UIPackage.CreateObject("Desc_AreaMap", "ModeUnlockMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_background = (GImage)GetChildAt( 0 );
		    m_titleBg = (GImage)GetChildAt( 1 );
		    m_titleLabel = (GTextField)GetChildAt( 2 );
		    m_unlockNeedLabel = (GTextField)GetChildAt( 3 );
		    m_unlockLabel = (GTextField)GetChildAt( 4 );
		    m_listBg = (GImage)GetChildAt( 5 );
		    m_listTitleBg = (GImage)GetChildAt( 6 );
		    m_listTitleLabel = (GTextField)GetChildAt( 7 );
		    // The reward list is the last child, at index 8; adding children before it in the
		    // package shifts this index.
		    m_rewards = (GList)GetChildAt( 8 );
		}
	}
}
