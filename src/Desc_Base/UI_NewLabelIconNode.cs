/*
 * Has the same single-child shape as UI_NewIconNode: a movie clip at index 0, bound when FairyGUI
 * constructs the Desc_Base item.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_NewLabelIconNode : GComponent
	{
		public GMovieClip m_icon;
		public const string URL = "ui://rism5asz745iu";
		
		public UI_NewLabelIconNode()
		{
		}
		
		public static UI_NewLabelIconNode CreateInstance()
		{
			return (UI_NewLabelIconNode)UIPackage.CreateObject("Desc_Base", "NewLabelIconNode");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_icon = (GMovieClip)GetChildAt(0);
		}
	}
}
