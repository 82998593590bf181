/*
 * Wraps a component whose only cached child is a list at index 0, available once the base XML
 * build has run.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_GradeNode : GComponent
	{
		public GList m_grades;
		public const string URL = "ui://xm0bjz54eute4";

		public static UI_GradeNode CreateInstance()
		{
			return (UI_GradeNode)UIPackage.CreateObject("Desc_Icon", "GradeNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_grades = (GList)GetChildAt(0);
		}
	}
}
