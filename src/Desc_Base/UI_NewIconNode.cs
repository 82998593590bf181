/*
 * Binds the Desc_Base new-marker component to its one child, a movie clip at index 0.
 * UI_AvatarNode holds one of these as its m_newIcon field.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_NewIconNode : GComponent
	{
		public GMovieClip m_icon;
		public const string URL = "ui://rism5asz745it";
		
		public UI_NewIconNode()
		{
		}
		
		public static UI_NewIconNode CreateInstance()
		{
			return (UI_NewIconNode)UIPackage.CreateObject("Desc_Base", "NewIconNode");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_icon = (GMovieClip)GetChildAt(0);
		}
	}
}
