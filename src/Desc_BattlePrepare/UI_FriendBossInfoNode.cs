/*
 * Wraps the friend boss info panel: ConstructFromXML calls the base first, then stores one
 * controller and twenty-one children by fixed child index. Groups sit at indices 8, 11, 19 and 20,
 * and each takes a child slot of its own. Because the binding goes by position, inserting or
 * reordering a child in the designer shifts every later index, so a cast such as the GList at 10
 * would then throw while the panel is built.
 */
namespace Desc_BattlePrepare
{
	using FairyGUI;

	public class UI_FriendBossInfoNode : GComponent
	{
		public Controller m_status;
		public GImage m_background;
		public GComponent m_background1;
		public GTextField m_title;
		public GImage m_stageDetailBackground;
		public GImage m_stageDetailBackground1;
		public GImage m_stageDetailBackground3;
		public GTextField m_infoLabel;
		public GTextField m_infoDescLabel;
		public GGroup m_infoGrounp;
		public GTextField m_enemyInfoLabel;
		public GList m_enemyList;
		public GGroup m_enemyGrounp;
		public GImage m_title3Background;
		public GTextField m_titleLabel3;
		public GList m_rewardListNode;
		public GTextField m_titleLabel4;
		public GTextField m_tipsLabel;
		public GTextField m_titleLabel5;
		public GTextField m_countLabel;
		public GGroup m_countLabelGrounp;
		public GGroup m_rewardGrounp;

		public const string URL = "ui://xw18hkfkhu522c";

		public static UI_FriendBossInfoNode CreateInstance()
		{
			return (UI_FriendBossInfoNode)UIPackage.CreateObject("Desc_BattlePrepare", "FriendBossInfoNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// Controller slots are counted apart from child slots, so m_status at controller 0
			// does not clash with m_background at child 0.
			m_status = GetControllerAt(0);
			m_background = (GImage)(GetChildAt(0));
			m_background1 = (GComponent)(GetChildAt(1));
			m_title = (GTextField)(GetChildAt(2));
			m_stageDetailBackground = (GImage)(GetChildAt(3));
			m_stageDetailBackground1 = (GImage)(GetChildAt(4));
			m_stageDetailBackground3 = (GImage)(GetChildAt(5));
			m_infoLabel = (GTextField)(GetChildAt(6));
			m_infoDescLabel = (GTextField)(GetChildAt(7));
			m_infoGrounp = (GGroup)(GetChildAt(8));
			m_enemyInfoLabel = (GTextField)(GetChildAt(9));
			m_enemyList = (GList)(GetChildAt(10));
			m_enemyGrounp = (GGroup)(GetChildAt(11));
			m_title3Background = (GImage)(GetChildAt(12));
			m_titleLabel3 = (GTextField)(GetChildAt(13));
			m_rewardListNode = (GList)(GetChildAt(14));
			m_titleLabel4 = (GTextField)(GetChildAt(15));
			m_tipsLabel = (GTextField)(GetChildAt(16));
			m_titleLabel5 = (GTextField)(GetChildAt(17));
			m_countLabel = (GTextField)(GetChildAt(18));
			m_countLabelGrounp = (GGroup)(GetChildAt(19));
			m_rewardGrounp = (GGroup)(GetChildAt(20));
		}
	}
}
