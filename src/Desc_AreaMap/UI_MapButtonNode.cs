/*
 * Extends GButton so that a button component from the package exposes its background image and
 * title text field as typed fields, bound by child index.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_MapButtonNode : GButton
	{
		public GImage m_bg;
		public GTextField m_title;
		public const string URL = "ui://xdp1cklcxnag5k";

		public static UI_MapButtonNode CreateInstance()
		{
			return (UI_MapButtonNode)UIPackage.CreateObject("Desc_AreaMap", "MapButtonNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_bg = (GImage)GetChildAt( 0 );
		    m_title = (GTextField)GetChildAt( 1 );
		}
	}
}
