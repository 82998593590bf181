/*
 * Wraps the DashRewardMaskNode item: a background, then a graph drawn under the list and another
 * drawn above it, since a higher child index draws on top.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_CommonDashAndFriend
{
	public class UI_DashRewardMaskNode : GComponent
	{
		public GImage m_bg;
		public GGraph m_saEffectDown;
		public GList m_list;
		public GGraph m_saEffectUp;
		public const string URL = "ui://iysasm1iovq57";

		/// <summary>
		/// The binder maps this URL to DashRewardMaskNode, so this cast needs that type to be or
		/// derive from this class.
		/// </summary>
		public static UI_DashRewardMaskNode CreateInstance()
		{
			return (UI_DashRewardMaskNode)UIPackage.CreateObject("Desc_CommonDashAndFriend", "DashRewardMaskNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_bg = (GImage)GetChildAt(0);
			m_saEffectDown = (GGraph)GetChildAt(1);
			m_list = (GList)GetChildAt(2);
			m_saEffectUp = (GGraph)GetChildAt(3);
		}
	}
}
