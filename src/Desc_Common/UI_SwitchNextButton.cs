/*
 * Binds the SwitchNextButton from the Desc_Common package, exposing its single child, an icon
 * loader, at index 0.
 */
namespace Desc_Common
{
		public class UI_SwitchNextButton : FairyGUI.GButton
	{
		public FairyGUI.GLoader m_icon;
		public const string URL = "ui://xg7sz14vnopz19";

		public static UI_SwitchNextButton CreateInstance()
		{
			return (UI_SwitchNextButton)FairyGUI.UIPackage.CreateObject("Desc_Common", "SwitchNextButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_icon = (FairyGUI.GLoader)this.GetChildAt(0);
		}
	}
}
