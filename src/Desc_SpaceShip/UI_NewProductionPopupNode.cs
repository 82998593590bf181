/*
 * Binds the production popup, which holds a background, a close button and two nested panels.
 * ConstructFromXML casts the nested panels to their UI_ types so callers can reach their fields
 * directly.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShip
{
    public class UI_NewProductionPopupNode : GComponent
    {
        public GImage m_background;
        public GButton m_closeButton;
        public UI_NewProductionNode m_productionInfoNode;
        public UI_NewShipInfoNode m_shipInfoNode;
        public const string URL = "ui://xkglr18wnmwo1y";

        public static UI_NewProductionPopupNode CreateInstance()
        {
            return (UI_NewProductionPopupNode)UIPackage.CreateObject("Desc_SpaceShip", "NewProductionPopupNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_closeButton = (GButton)GetChildAt(1);
            // Per the binder, the package creates NewProductionNode and NewShipInfoNode for these
            // two children. Each cast therefore depends on those types being assignable to the UI_
            // classes.
            m_productionInfoNode = (UI_NewProductionNode)GetChildAt(2);
            m_shipInfoNode = (UI_NewShipInfoNode)GetChildAt(3);
        }
    }
}
