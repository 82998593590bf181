/*
 * Extends GLabel so that a package label component exposes its icon loader and title text field as
 * typed fields, read from child indices 0 and 1.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_ModeUnlockDropNode : GLabel
	{
		public GLoader m_icon;
		public GTextField m_title;
		public const string URL = "ui://xdp1cklcnvvq30";

		public static UI_ModeUnlockDropNode CreateInstance()
		{
			return (UI_ModeUnlockDropNode)UIPackage.CreateObject("Desc_AreaMap", "ModeUnlockDropNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_icon = (GLoader)GetChildAt( 0 );
		    m_title = (GTextField)GetChildAt( 1 );
		}
	}
}
