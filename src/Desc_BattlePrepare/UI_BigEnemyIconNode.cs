/*
 * Wraps the BigEnemyIconNode component, which the battle-prepare binder maps to this class,
 * binding its background image and icon loader by child index 0 and 1.
 */
namespace Desc_BattlePrepare
{
	using FairyGUI;

	public class UI_BigEnemyIconNode : GComponent
	{
		public GImage m_background;
		public GLoader m_icon;

		public const string URL = "ui://xw18hkfkhu522d";

		public static UI_BigEnemyIconNode CreateInstance()
		{
			return (UI_BigEnemyIconNode)UIPackage.CreateObject("Desc_BattlePrepare", "BigEnemyIconNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_background = (GImage)(GetChildAt(0));
			m_icon = (GLoader)(GetChildAt(1));
		}
	}
}
