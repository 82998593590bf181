/*
 * Wraps one revenge list cell: ConstructFromXML calls the base first, then binds controller slot 0
 * as m_status plus sixteen children by fixed index, ending with the group m_specialNode at 15. The
 * binder maps this URL to RevengeCellItem, so the cast in CreateInstance holds only if that type
 * derives from this class. Inserting or reordering a child in the designer shifts the later
 * indices and makes these casts throw during creation.
 */
namespace Desc_BattleRevenge
{
	using FairyGUI;

	public class UI_RevengeCellItem : GComponent
	{
		public Controller m_status;
		public GImage m_background;
		public GButton m_avatarIcon;
		public GComponent m_newIcon;
		public GTextField m_descLabel1;
		public GImage m_goldIcon;
		public GTextField m_countLabel;
		public GTextField m_timeLabel;
		public UI_RevengeButton m_revengeButton;
		public GTextField m_nameLabel;
		public GTextField m_nameLabel1;
		public GGraph m_nameTempNode;
		public GTextField m_uesText;
		public GButton m_specialIconNode;
		public GTextField m_specialNameText;
		public GTextField m_attackText;
		public GGroup m_specialNode;

		public const string URL = "ui://qua4agj8libz6";

		public static UI_RevengeCellItem CreateInstance()
		{
			return (UI_RevengeCellItem)UIPackage.CreateObject("Desc_BattleRevenge", "RevengeCellItem");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_status = GetControllerAt(0);
			m_background = (GImage)(GetChildAt(0));
			m_avatarIcon = (GButton)(GetChildAt(1));
			m_newIcon = (GComponent)(GetChildAt(2));
			m_descLabel1 = (GTextField)(GetChildAt(3));
			m_goldIcon = (GImage)(GetChildAt(4));
			m_countLabel = (GTextField)(GetChildAt(5));
			m_timeLabel = (GTextField)(GetChildAt(6));
			// The child at 7 must be created as UI_RevengeButton; the binder's mapping for that
			// item provides this.
			m_revengeButton = (UI_RevengeButton)(GetChildAt(7));
			m_nameLabel = (GTextField)(GetChildAt(8));
			m_nameLabel1 = (GTextField)(GetChildAt(9));
			m_nameTempNode = (GGraph)(GetChildAt(10));
			m_uesText = (GTextField)(GetChildAt(11));
			m_specialIconNode = (GButton)(GetChildAt(12));
			m_specialNameText = (GTextField)(GetChildAt(13));
			m_attackText = (GTextField)(GetChildAt(14));
			m_specialNode = (GGroup)(GetChildAt(15));
		}
	}
}
