/*
 * A unit icon made of a rarity controller, background and icon loaders, level and grade
 * backgrounds, a level text and a nested grade list. All are cached in child order 0 to 5 after
 * the base build.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_UnitIconComponent : GComponent
	{
		public Controller m_rarity;
		public GLoader m_background;
		public GLoader m_icon;
		public GImage m_levelBackground;
		public GTextField m_levelText;
		public GImage m_gradeBackground;
		public UI_GradeNode m_gradeIconList;
		public const string URL = "ui://xm0bjz54w8hjj";

		public static UI_UnitIconComponent CreateInstance()
		{
			return (UI_UnitIconComponent)UIPackage.CreateObject("Desc_Icon", "UnitIconComponent");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_rarity = GetControllerAt(0);
			m_background = (GLoader)GetChildAt(0);
			m_icon = (GLoader)GetChildAt(1);
			m_levelBackground = (GImage)GetChildAt(2);
			m_levelText = (GTextField)GetChildAt(3);
			m_gradeBackground = (GImage)GetChildAt(4);
			// The cast to UI_GradeNode holds only if FairyGUI created this child as that class,
			// which it does only when the class is registered for the grade node's URL.
			m_gradeIconList = (UI_GradeNode)GetChildAt(5);
		}
	}
}
