/*
 * Binds the SwitchPreviousButton from the Desc_Common package, exposing its single child, an icon
 * loader, at index 0 as m_icon.
 */
namespace Desc_Common
{
		public class UI_SwitchPreviousButton : FairyGUI.GButton
	{
		public FairyGUI.GLoader m_icon;
		public const string URL = "ui://xg7sz14vnopz1a";

		public static UI_SwitchPreviousButton CreateInstance()
		{
			return (UI_SwitchPreviousButton)FairyGUI.UIPackage.CreateObject("Desc_Common", "SwitchPreviousButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_icon = (FairyGUI.GLoader)this.GetChildAt(0);
		}
	}
}
