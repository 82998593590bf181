/*
 * Binds a ribbon info component's controller, two ribbon loaders, an avatar button, name and score
 * fields and a label child to fields, filled by position after base construction.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_RibbonInfoNode : GComponent
	{
		public Controller m_status;
		public GLoader m_ribbon1;
		public GLoader m_ribbon2;
		public GButton m_avatarIcon;
		public GTextField m_nameLabel;
		public GImage m_scoreIcon;
		public GTextField m_scoreLabel;
		public GLabel m_cupNode;
		public const string URL = "ui://xdp1cklcj70b1u";

		public static UI_RibbonInfoNode CreateInstance()
		{
			return (UI_RibbonInfoNode)UIPackage.CreateObject("Desc_AreaMap", "RibbonInfoNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_status = GetControllerAt( 0 );
		    m_ribbon1 = (GLoader)GetChildAt( 0 );
		    m_ribbon2 = (GLoader)GetChildAt( 1 );
		    m_avatarIcon = (GButton)GetChildAt( 2 );
		    m_nameLabel = (GTextField)GetChildAt( 3 );
		    m_scoreIcon = (GImage)GetChildAt( 4 );
		    m_scoreLabel = (GTextField)GetChildAt( 5 );
		    // This child is typed as GLabel, so its title and icon properties can be set without
		    // reaching into its children.
		    m_cupNode = (GLabel)GetChildAt( 6 );
		}
	}
}
