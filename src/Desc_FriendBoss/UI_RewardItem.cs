/*
 * Wraps RewardItem and binds two images, an icon loader and a count field by position once base
 * construction has built them.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_RewardItem:GComponent
	{
		public GImage m_background;
		public GImage m_effect;
		public GLoader m_icon;
		public GTextField m_countLabel;
		public const string URL = "ui://0qndkxbi11td42e";

		public static UI_RewardItem CreateInstance()
		{
			return (UI_RewardItem)UIPackage.CreateObject("Desc_FriendBoss","RewardItem");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_effect = (GImage)GetChildAt(1);
			// A GLoader shows whatever URL it is given at runtime, unlike the two GImage fields
			// above, which display fixed package art.
			m_icon = (GLoader)GetChildAt(2);
			m_countLabel = (GTextField)GetChildAt(3);
		}
	}
}
