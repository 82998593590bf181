/*
 * Combines a UI_UnitShowButton, a UI_GradeNode and a level label under an isAdd controller. Both
 * nested casts need those classes to be the registered extensions, otherwise the cast after the
 * base build throws.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_UnitShowNode : GComponent
	{
		public Controller m_isAdd;
		public UI_UnitShowButton m_icon;
		public UI_GradeNode m_gradeNode;
		public GTextField m_levelLabel;
		public const string URL = "ui://xm0bjz54eute6";

		public static UI_UnitShowNode CreateInstance()
		{
			return (UI_UnitShowNode)UIPackage.CreateObject("Desc_Icon", "UnitShowNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_isAdd = GetControllerAt(0);
			m_icon = (UI_UnitShowButton)GetChildAt(0);
			m_gradeNode = (UI_GradeNode)GetChildAt(1);
			m_levelLabel = (GTextField)GetChildAt(2);
		}
	}
}
