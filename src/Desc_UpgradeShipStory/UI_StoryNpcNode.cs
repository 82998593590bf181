/*
 * A component with a status controller and two images, a normal NPC and a boss, that share one
 * flip setting. CreateInstance builds it from its package, and ConstructFromXML binds the fields
 * by index.
 */
using FairyGUI;

namespace Desc_UpgradeShipStory
{
    public class UI_StoryNpcNode : GComponent
    {
        /// <summary>
        /// ui://9r267ux59pke2
        /// </summary>
        public const string URL = "ui://9r267ux59pke2";

        public Controller m_status;
        public GImage m_npcNode;
		public GImage m_npcBossNode;

        FlipType _flip;

        public FlipType flip
		{
			get { return _flip; }
			set
			{
				// Writes to both images only when the value changes, so the two always stay
				// flipped the same way.
				if (_flip != value)
				{
					_flip = value;
					m_npcNode.flip = this.flip;
					m_npcBossNode.flip = this.flip;
				}
			}
		}

        public static UI_StoryNpcNode CreateInstance()
        {
            return (UI_StoryNpcNode)UIPackage.CreateObject("Desc_UpgradeShipStory", "StoryNpcNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Binding is by position, so controller 0 and children 0 and 1 must stay in this order
            // in the package.
            m_status = GetControllerAt(0);
            m_npcNode = (GImage)GetChildAt(0);
            m_npcBossNode = (GImage)GetChildAt(1);
        }
    }
}
