/*
 * Binds a help dialog component's background image and GMovieClip child to fields, taking them
 * from child indices 0 and 1 after base construction.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_HelpDialogNode : GComponent
	{
		public GImage m_bg;
		public GMovieClip m_newIcon;
		public const string URL = "ui://xdp1cklcs6hg5a";

		public static UI_HelpDialogNode CreateInstance()
		{
			return (UI_HelpDialogNode)UIPackage.CreateObject("Desc_AreaMap", "HelpDialogNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_bg = (GImage)GetChildAt( 0 );
		    m_newIcon = (GMovieClip)GetChildAt( 1 );
		}
	}
}
