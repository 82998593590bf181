/*
 * Binds the VIPItemCellNode button from the Desc_Common package, the class UI_ItemCellNode2
 * expects at its child 3, to one component and two images at children 0 to 2.
 */
namespace Desc_Common
{
		public class UI_VIPItemCellNode : FairyGUI.GButton
	{
		public FairyGUI.GComponent m_n39;
		public FairyGUI.GImage m_n40;
		public FairyGUI.GImage m_n41;
		public const string URL = "ui://xg7sz14vwex1g4q";

		public static UI_VIPItemCellNode CreateInstance()
		{
			return (UI_VIPItemCellNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "VIPItemCellNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_n39 = (FairyGUI.GComponent)this.GetChildAt(0);
			this.m_n40 = (FairyGUI.GImage)this.GetChildAt(1);
			this.m_n41 = (FairyGUI.GImage)this.GetChildAt(2);
		}
	}
}
