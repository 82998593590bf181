/*
 * Registers the loading package's classes with FairyGUI and wraps the battle loading screen. That
 * screen has a background graph, a nested UI_LoadSaNode at child 1, a title text and a group. One
 * registration passes its URL as a literal string rather than a class constant.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Loading
{
	public class Desc_LoadingBinder
	{
		public Desc_LoadingBinder()
		{
		}

		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(UI_BattleLoading.URL, typeof(UI_BattleLoading));
			UIObjectFactory.SetPackageItemExtension("ui://vc74fbrkkbg41", typeof(UI_LoadingMainNode));
			UIObjectFactory.SetPackageItemExtension(UI_LoadSaNode.URL, typeof(UI_LoadSaNode));
		}
	}

	public class UI_BattleLoading : GComponent
	{
		public GGraph m_background;
		public UI_LoadSaNode m_saNode;
		public GTextField m_title;
		public GGroup m_loadGroup;
		public const string URL = "ui://vc74fbrkh3gu0";

		public static UI_BattleLoading CreateInstance()
		{
			return (UI_BattleLoading)UIPackage.CreateObject("Desc_Loading", "BattleLoading");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GGraph)GetChildAt(0);
			// This cast succeeds only because BindAll maps UI_LoadSaNode.URL to this class. If the
			// object is built before BindAll runs, it stays a plain GComponent and the cast
			// throws.
			m_saNode = (UI_LoadSaNode)GetChildAt(1);
			m_title = (GTextField)GetChildAt(2);
			m_loadGroup = (GGroup)GetChildAt(3);
		}
	}

	public class UI_LoadSaNode : GComponent
	{
		public GGraph m_saGraph;
		public const string URL = "ui://vc74fbrkmnb8d";

		public static UI_LoadSaNode CreateInstance()
		{
			return (UI_LoadSaNode)UIPackage.CreateObject("Desc_Loading", "LoadSaNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// The node's single child, a graph at index 0, is the only reference it caches.
			m_saGraph = (GGraph)GetChildAt(0);
		}
	}
}
