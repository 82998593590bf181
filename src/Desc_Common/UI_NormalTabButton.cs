/*
 * Binds the NormalTabButton from the Desc_Common package to two controllers and three children,
 * with CreateInstance building it and ConstructFromXML filling the fields.
 */
namespace Desc_Common
{
		public class UI_NormalTabButton : FairyGUI.GButton
	{
		public FairyGUI.Controller m_button;
		public FairyGUI.Controller m_hasNew;
		public FairyGUI.GLoader m_background;
		public FairyGUI.GTextField m_title;
		public FairyGUI.GComponent m_newLabel;
		public const string URL = "ui://xg7sz14vp48qg2l";

		public static UI_NormalTabButton CreateInstance()
		{
			return (UI_NormalTabButton)FairyGUI.UIPackage.CreateObject("Desc_Common", "NormalTabButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// m_button and m_hasNew are controllers 0 and 1, kept apart from the child indices 0
			// to 2 used below.
			this.m_button = this.GetControllerAt(0);
			this.m_hasNew = this.GetControllerAt(1);
			this.m_background = (FairyGUI.GLoader)this.GetChildAt(0);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(1);
			this.m_newLabel = (FairyGUI.GComponent)this.GetChildAt(2);
		}
	}
}
