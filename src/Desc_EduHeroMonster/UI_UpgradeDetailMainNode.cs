/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Thin wrapper: a GImage at child 0 and the typed UI_UpgradeDetailNode at child 1, with no
    /// controller.
    /// </summary>
    public class UI_UpgradeDetailMainNode : GComponent
    {
        public GImage m_background;
        public UI_UpgradeDetailNode m_node;
		public const string URL = "ui://xwtc9pn8s4h126";

		public static UI_UpgradeDetailMainNode CreateInstance()
		{
			return (UI_UpgradeDetailMainNode)UIPackage.CreateObject("Desc_EduHeroMonster","UpgradeDetailMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            // The cast throws if child 1 is not a UI_UpgradeDetailNode instance.
            m_node = (UI_UpgradeDetailNode)GetChildAt(1);
        }
    }
}
