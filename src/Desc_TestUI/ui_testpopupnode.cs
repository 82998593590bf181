/*
 * Test popup component binding a background, a close button, the m_verLabel text field and two
 * lists from child indices 0 to 4 after construction from XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_TestUI
{
    public class UI_TestPopupNode : GComponent
    {
        public GImage m_background;
        public GButton m_closeButton;
        public GTextField m_verLabel;
        public GList m_list;
        public GList m_stageList;
        public const string URL = "ui://rflanoih118k50";

        public UI_TestPopupNode()
        {
        }

        /// <summary>
        /// The cast succeeds only once Desc_TestUIBinder.BindAll has mapped this item's URL to this
        /// class.
        /// </summary>
        public static UI_TestPopupNode CreateInstance()
        {
            return (UI_TestPopupNode)UIPackage.CreateObject("Desc_TestUI", "TestPopupNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            this.m_background = (GImage)this.GetChildAt(0);
            this.m_closeButton = (GButton)this.GetChildAt(1);
            this.m_verLabel = (GTextField)this.GetChildAt(2);
            this.m_list = (GList)this.GetChildAt(3);
            this.m_stageList = (GList)this.GetChildAt(4);
        }
    }
}
