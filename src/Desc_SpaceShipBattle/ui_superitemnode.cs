/*
 * Button component for a super item that exposes its status controller, icon loader and three text
 * labels; the fields are set only after ConstructFromXML has run, so they are null on a freshly
 * constructed instance.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShipBattle
{
    public class UI_SuperItemNode : GButton
    {
        public Controller m_status;
        public GLoader m_icon;
        public GTextField m_timeLabel;
        public GTextField m_remainLabel;
        public GTextField m_countLabel;
        public const string URL = "ui://dwsl3hiws32dy";

        public UI_SuperItemNode()
        {
        }

        public static UI_SuperItemNode CreateInstance()
        {
            // The cast holds only if this class was registered for the item's URL before the item
            // was created.
            return (UI_SuperItemNode)UIPackage.CreateObject("Desc_SpaceShipBattle", "SuperItemNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            // Controllers have their own index list, separate from the child indices used on the
            // following lines.
            this.m_status = this.GetControllerAt(0);
            this.m_icon = (GLoader)this.GetChildAt(0);
            this.m_timeLabel = (GTextField)this.GetChildAt(1);
            this.m_remainLabel = (GTextField)this.GetChildAt(2);
            this.m_countLabel = (GTextField)this.GetChildAt(3);
        }
    }
}
