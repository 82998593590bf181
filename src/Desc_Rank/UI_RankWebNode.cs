using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{			
	/// <summary>
	/// Binds an image and a movie clip, children 0 and 1, to fields once the base class has built
	/// the component from its package data.
	/// </summary>
	public class UI_RankWebNode : GComponent
	{
		public GImage m_n8;
		public GMovieClip m_n9;
		public const string URL = "ui://eoglv0npbywl1a";

		public static UI_RankWebNode CreateInstance()
		{
			return (UI_RankWebNode)UIPackage.CreateObject("Desc_Rank", "RankWebNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_n8 = (GImage)GetChildAt(0);
			m_n9 = (GMovieClip)GetChildAt(1);
		}
	}
}
