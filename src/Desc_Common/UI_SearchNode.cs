/*
 * Binds the SearchNode from the Desc_Common package: two images and a text input at children 0 to
 * 2, filled after CreateInstance builds the component.
 */
namespace Desc_Common
{
		public class UI_SearchNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage m_background;
		public FairyGUI.GImage m_searchIcon;
		public FairyGUI.GTextInput m_inputLabel;
		public const string URL = "ui://xg7sz14vg9xl1n";

		public static UI_SearchNode CreateInstance()
		{
			return (UI_SearchNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "SearchNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_searchIcon = (FairyGUI.GImage)this.GetChildAt(1);
			// m_inputLabel is a GTextInput, so the text the user types is read through this field.
			this.m_inputLabel = (FairyGUI.GTextInput)this.GetChildAt(2);
		}
	}
}
