/*
 * Main panel of the bonus details popup: three background images, a title, a GList of bonus rows,
 * and an icon with a count label. All are read by index once FairyGUI has built the children.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_GameOver
{
	public class UI_BounsDrtailsMainNode: GComponent
	{
		public GImage m_background1;
		public GImage m_background2;
		public GImage m_background3;
		public GTextField m_titleLabel;
		public GList m_bonusListNode;
		public GImage m_iconBackground;
		public GImage m_icon;
		public GTextField m_countLabel;
		public const string URL = "ui://xlf6vswhemof39";

		public UI_BounsDrtailsMainNode()
		{
		}

		public static UI_BounsDrtailsMainNode CreateInstance()
		{
			return (UI_BounsDrtailsMainNode)UIPackage.CreateObject("Desc_GameOver", "BounsDrtailsMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			m_background1 = (GImage)GetChildAt(0);
			m_background2 = (GImage)GetChildAt(1);
			m_background3 = (GImage)GetChildAt(2);
			m_titleLabel = (GTextField)GetChildAt(3);
            m_bonusListNode = (GList)GetChildAt(4);
			m_iconBackground = (GImage)GetChildAt(5);
			// The icon here is a fixed GImage, unlike the GLoader icons elsewhere, so its picture
			// comes from the package and has no url to set.
			m_icon = (GImage)GetChildAt(6);
			m_countLabel = (GTextField)GetChildAt(7);
		}
	}
}
