/*
 * Wraps the RewardIconNode component, binding six children by index: a background, an icon loader,
 * count and title texts, then mask and lock images. The binder maps this URL to RewardIconNode, so
 * the cast in CreateInstance holds only if that type derives from this class.
 */
namespace Desc_BattlePrepare
{
	using FairyGUI;

	public class UI_RewardIconNode : GComponent
	{
		public GImage m_background;
		public GLoader m_icon;
		public GTextField m_countLabel;
		public GTextField m_titleLabel1;
		public GImage m_mask;
		public GImage m_lockicon;

		public const string URL = "ui://xw18hkfkkcdm1i";

		public static UI_RewardIconNode CreateInstance()
		{
			return (UI_RewardIconNode)UIPackage.CreateObject("Desc_BattlePrepare", "RewardIconNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_background = (GImage)(GetChildAt(0));
			m_icon = (GLoader)(GetChildAt(1));
			m_countLabel = (GTextField)(GetChildAt(2));
			m_titleLabel1 = (GTextField)(GetChildAt(3));
			m_mask = (GImage)(GetChildAt(4));
			m_lockicon = (GImage)(GetChildAt(5));
		}
	}
}
