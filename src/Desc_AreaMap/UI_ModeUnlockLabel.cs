/*
 * Extends GLabel to bind an icon loader, a title text field and a GGroup from child indices 0 to
 * 2, after the base class has built them.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_ModeUnlockLabel : GLabel
	{
		public GLoader m_icon;
		public GTextField m_title;
		public GGroup m_group;
		public const string URL = "ui://xdp1cklceii83s";

		public static UI_ModeUnlockLabel CreateInstance()
		{
			return (UI_ModeUnlockLabel)UIPackage.CreateObject("Desc_AreaMap", "ModeUnlockLabel");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_icon = (GLoader)GetChildAt( 0 );
		    m_title = (GTextField)GetChildAt( 1 );
		    m_group = (GGroup)GetChildAt( 2 );
		}
	}
}
