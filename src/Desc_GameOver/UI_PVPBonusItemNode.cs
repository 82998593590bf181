/*
 * One row of the bonus list, with a title label and a count label at children 0 and 1.
 * CreateInstance yields this type once the binder has registered URL.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_GameOver
{
	public class UI_PVPBonusItemNode: GComponent
	{
		public GTextField m_titleLabel;
		public GTextField m_countLabel;
		public const string URL = "ui://xlf6vswhkxav1c";

		public UI_PVPBonusItemNode()
		{
		}

		public static UI_PVPBonusItemNode CreateInstance()
		{
			return (UI_PVPBonusItemNode)UIPackage.CreateObject("Desc_GameOver", "PVPBonusItemNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			m_titleLabel = (GTextField)GetChildAt(0);
			m_countLabel = (GTextField)GetChildAt(1);
		}
	}
}
