/*
 * Binds the SwitchNextAreaButton from the Desc_Common package, exposing the button's single image
 * child at index 0 as m_n0.
 */
namespace Desc_Common
{
		public class UI_SwitchNextAreaButton : FairyGUI.GButton
	{
		public FairyGUI.GImage m_n0;
		public const string URL = "ui://xg7sz14vnvvqg2x";

		public static UI_SwitchNextAreaButton CreateInstance()
		{
			return (UI_SwitchNextAreaButton)FairyGUI.UIPackage.CreateObject("Desc_Common", "SwitchNextAreaButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_n0 = (FairyGUI.GImage)this.GetChildAt(0);
		}
	}
}
