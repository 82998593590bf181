/*
 * Wraps a UI_ModeUnlockMainNode and a close button in a popup component, binding them from child
 * indices 0 and 1 so that callers reach the inner panel's typed fields directly.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_ModeUnlockPopupNode : GComponent
	{
		public UI_ModeUnlockMainNode m_node;
		public GButton m_closeButton;
		public const string URL = "ui://xdp1cklcnvvq3b";

		public static UI_ModeUnlockPopupNode CreateInstance()
		{
			return (UI_ModeUnlockPopupNode)UIPackage.CreateObject("Desc_AreaMap", "ModeUnlockPopupNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_node = (UI_ModeUnlockMainNode)GetChildAt( 0 );
		    m_closeButton = (GButton)GetChildAt( 1 );
		}
	}
}
