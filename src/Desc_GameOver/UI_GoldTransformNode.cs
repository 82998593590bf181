/*
 * Gold transform panel inside the detail node, switched by a status controller. It holds a
 * UI_GoldTransformIconNode at index 0, a count label, five numbered labels at indices 2 to 6, and
 * a graph at index 7.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_GameOver
{
	public class UI_GoldTransformNode: GComponent
	{
		public Controller m_status;
		public UI_GoldTransformIconNode m_icon;
		public GTextField m_countLabel;
		public GTextField m_label1;
		public GTextField m_label2;
		public GTextField m_label3;
		public GTextField m_label4;
		public GTextField m_label5;
		public GGraph m_tempNode;
		public const string URL = "ui://xlf6vswhh53122";

		public UI_GoldTransformNode()
		{
		}

		public static UI_GoldTransformNode CreateInstance()
		{
			return (UI_GoldTransformNode)UIPackage.CreateObject("Desc_GameOver", "GoldTransformNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
            m_status = GetControllerAt(0);
            // The icon child is a custom type, so UI_GoldTransformIconNode must be registered
            // through the binder before this panel is built, or this cast throws.
            m_icon = (UI_GoldTransformIconNode)GetChildAt(0);
            m_countLabel = (GTextField)GetChildAt(1);
            m_label1 = (GTextField)GetChildAt(2);
            m_label2 = (GTextField)GetChildAt(3);
            m_label3 = (GTextField)GetChildAt(4);
            m_label4 = (GTextField)GetChildAt(5);
            m_label5 = (GTextField)GetChildAt(6);
            m_tempNode = (GGraph)GetChildAt(7);
		}
	}
}
