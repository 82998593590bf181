/*
 * Icon part of the gold transform panel: a GImage at index 0 and a GGraph at index 1 for an
 * effect, both stored after the base XML parse.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_GameOver
{
	public class UI_GoldTransformIconNode: GComponent
	{
		public GImage m_icon;
		public GGraph m_effectNode;
		public const string URL = "ui://xlf6vswhh53123";

		public UI_GoldTransformIconNode()
		{
		}

		public static UI_GoldTransformIconNode CreateInstance()
		{
			return (UI_GoldTransformIconNode)UIPackage.CreateObject("Desc_GameOver", "GoldTransformIconNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			m_icon = (GImage)GetChildAt(0);
			m_effectNode = (GGraph)GetChildAt(1);
		}
	}
}
