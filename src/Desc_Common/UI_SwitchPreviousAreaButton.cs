/*
 * Binds the SwitchPreviousAreaButton from the Desc_Common package, exposing the button's single
 * image child at index 0 as m_n0.
 */
namespace Desc_Common
{
		public class UI_SwitchPreviousAreaButton : FairyGUI.GButton
	{
		public FairyGUI.GImage m_n0;
		public const string URL = "ui://xg7sz14vnvvqg2y";

		public static UI_SwitchPreviousAreaButton CreateInstance()
		{
			return (UI_SwitchPreviousAreaButton)FairyGUI.UIPackage.CreateObject("Desc_Common", "SwitchPreviousAreaButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_n0 = (FairyGUI.GImage)this.GetChildAt(0);
		}
	}
}
