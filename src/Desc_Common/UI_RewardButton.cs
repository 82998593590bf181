/*
 * Binds the RewardButton from the Desc_Common package, taking its background image from child 0
 * and its title text from child 1.
 */
namespace Desc_Common
{
		public class UI_RewardButton : FairyGUI.GButton
	{
		public FairyGUI.GImage m_background;
		public FairyGUI.GTextField m_title;
		public const string URL = "ui://xg7sz14vkvdrg2k";

		public static UI_RewardButton CreateInstance()
		{
			return (UI_RewardButton)FairyGUI.UIPackage.CreateObject("Desc_Common", "RewardButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(1);
		}
	}
}
