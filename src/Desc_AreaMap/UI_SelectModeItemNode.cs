/*
 * Binds the single GLoader child of a package component to m_icon after the base class has built
 * it; CreateInstance builds the component by name.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_SelectModeItemNode : GComponent
	{
		public GLoader m_icon;
		public const string URL = "ui://xdp1cklcc8ay12";

		public static UI_SelectModeItemNode CreateInstance()
		{
			return (UI_SelectModeItemNode)UIPackage.CreateObject("Desc_AreaMap", "SelectModeItemNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_icon = (GLoader)GetChildAt( 0 );
		}
	}
}
