/*
 * Binds the OpenBoxToHeroPieceMainNode from the Desc_Common package to typed fields: one
 * controller (m_rarityStatus) and thirteen children covering titles, icon loaders, a count label,
 * a level label, an OK button and three graph placeholders. CreateInstance builds the component
 * from the package, and ConstructFromXML assigns each child by its position.
 */
namespace Desc_Common
{
		public class UI_OpenBoxToHeroPieceMainNode : FairyGUI.GComponent
	{
		public FairyGUI.Controller m_rarityStatus;
		public FairyGUI.GImage m_background1;
		public FairyGUI.GTextField m_titleLabel;
		public FairyGUI.GGraph m_iconSaNodeDown;
		public FairyGUI.GLoader m_pieceIcon;
		public FairyGUI.GTextField m_title;
		public FairyGUI.GTextField m_countLabel;
		/// <summary>
		/// m_okButton is the UI_NormalButton class from this package, so its own controller and
		/// title are reachable through that object's fields.
		/// </summary>
		public UI_NormalButton m_okButton;
		public FairyGUI.GLoader m_heroIcon;
		public FairyGUI.GLoader m_heroRarityIcon;
		public FairyGUI.GTextField m_levelLabel;
		public FairyGUI.GGraph m_starSaNode;
		public FairyGUI.GLoader m_pieceRarityIcon;
		public FairyGUI.GGraph m_iconSaNodeUp;
		public const string URL = "ui://xg7sz14vg6bkg44";

		public static UI_OpenBoxToHeroPieceMainNode CreateInstance()
		{
			return (UI_OpenBoxToHeroPieceMainNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "OpenBoxToHeroPieceMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_rarityStatus = this.GetControllerAt(0);
			this.m_background1 = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_titleLabel = (FairyGUI.GTextField)this.GetChildAt(1);
			// The three GGraph children sit at indices 2, 10 and 12, spread among the other items,
			// so they are bound by position like everything else rather than grouped.
			this.m_iconSaNodeDown = (FairyGUI.GGraph)this.GetChildAt(2);
			this.m_pieceIcon = (FairyGUI.GLoader)this.GetChildAt(3);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(4);
			this.m_countLabel = (FairyGUI.GTextField)this.GetChildAt(5);
			this.m_okButton = (UI_NormalButton)this.GetChildAt(6);
			this.m_heroIcon = (FairyGUI.GLoader)this.GetChildAt(7);
			this.m_heroRarityIcon = (FairyGUI.GLoader)this.GetChildAt(8);
			this.m_levelLabel = (FairyGUI.GTextField)this.GetChildAt(9);
			this.m_starSaNode = (FairyGUI.GGraph)this.GetChildAt(10);
			this.m_pieceRarityIcon = (FairyGUI.GLoader)this.GetChildAt(11);
			// Index 12 is the last child read; the package must hold at least thirteen children in
			// this exact type order.
			this.m_iconSaNodeUp = (FairyGUI.GGraph)this.GetChildAt(12);
		}
	}
}
