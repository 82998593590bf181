/*
 * Binds the OpenBoxToMonsterMainNode from the Desc_Common package: a status controller and eight
 * children, including labels, an icon loader, two graph nodes and a UI_NormalButton. The fields
 * are filled by index after CreateInstance builds the object.
 */
namespace Desc_Common
{
		public class UI_OpenBoxToMonsterMainNode : FairyGUI.GComponent
	{
		public FairyGUI.Controller m_status;
		public FairyGUI.GImage m_background1;
		public FairyGUI.GTextField m_getLabel;
		public FairyGUI.GTextField m_titleLabel;
		public FairyGUI.GGraph m_iconSaNode;
		public FairyGUI.GLoader m_icon;
		public FairyGUI.GTextField m_levelLabel;
		public FairyGUI.GGraph m_starSaNode;
		public UI_NormalButton m_okButton;
		public const string URL = "ui://xg7sz14vg6bkg3u";

		public static UI_OpenBoxToMonsterMainNode CreateInstance()
		{
			return (UI_OpenBoxToMonsterMainNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "OpenBoxToMonsterMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// The controller and the children are indexed separately, so m_status at controller 0
			// does not collide with m_background1 at child 0.
			this.m_status = this.GetControllerAt(0);
			this.m_background1 = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_getLabel = (FairyGUI.GTextField)this.GetChildAt(1);
			this.m_titleLabel = (FairyGUI.GTextField)this.GetChildAt(2);
			this.m_iconSaNode = (FairyGUI.GGraph)this.GetChildAt(3);
			this.m_icon = (FairyGUI.GLoader)this.GetChildAt(4);
			this.m_levelLabel = (FairyGUI.GTextField)this.GetChildAt(5);
			this.m_starSaNode = (FairyGUI.GGraph)this.GetChildAt(6);
			// The OK button is the last child, at index 7, and must be built as UI_NormalButton
			// for this cast to succeed.
			this.m_okButton = (UI_NormalButton)this.GetChildAt(7);
		}
	}
}
