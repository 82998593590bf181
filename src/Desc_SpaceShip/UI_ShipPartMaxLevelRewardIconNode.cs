/*
 * Binds the max-level reward icon node. ConstructFromXML stores its two images, an icon and an
 * arrow, from children 0 and 1, and the binder registers this class itself for its URL.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShip
{
    public class UI_ShipPartMaxLevelRewardIconNode : GComponent
    {
        public GImage m_iconNode;
        public GImage m_arrowNode;
        public const string URL = "ui://xkglr18why222c";

        public static UI_ShipPartMaxLevelRewardIconNode CreateInstance()
        {
            return (UI_ShipPartMaxLevelRewardIconNode)UIPackage.CreateObject("Desc_SpaceShip", "ShipPartMaxLevelRewardIconNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // A layout change that turns either child into a loader makes these casts throw while
            // the component is built.
            m_iconNode = (GImage)GetChildAt(0);
            m_arrowNode = (GImage)GetChildAt(1);
        }
    }
}
