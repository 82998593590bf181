/*
 * Binds the Desc_Base loading overlay to a graph background and a movie clip, which are children 0
 * and 1, once FairyGUI has built it from package data.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class UI_HttpLoading : GComponent
	{
		public GGraph m_background;
		public GMovieClip m_n1;
		public const string URL = "ui://rism5asz745i0";
		
		public UI_HttpLoading()
		{
		}
		
		public static UI_HttpLoading CreateInstance()
		{
			return (UI_HttpLoading)UIPackage.CreateObject("Desc_Base", "HttpLoading");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_background = (GGraph)GetChildAt(0);
			m_n1 = (GMovieClip)GetChildAt(1);
		}
	}
}
