/*
 * Typed view over the UserSetInfoNode component. It exposes one controller and fifteen children as
 * public fields, filled in ConstructFromXML once the base class has built them from XML. One child
 * is itself the UI_NationalFlagNode1 subclass, so that class must be registered with the factory
 * before this one is created. Callers drive the panel through these fields and the status
 * controller.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_UserSetName
{
    public class UI_UserSetInfoNode : GComponent
    {
        /// <summary>
        /// Filled from controller index 0. Callers can switch the component's pages through it.
        /// </summary>
        public Controller m_status;
        public GImage m_background;
        public GComponent m_background1;
        public GButton m_avatarNode;
        public GImage m_inputBg;
        public GImage m_inputBg1;
        public GTextInput m_inputLabel;
        public UI_NationalFlagNode1 m_nationalFlagNode;
        public GTextField m_tipsLabel;
        public GButton m_okButton;
        public GButton m_closeButton;
        public GButton m_rightButton;
        public GButton m_leftButton;
        public GList m_nationalFlagList;
        public GList m_avatarList;
        public GTextField m_title;
        public const string URL = "ui://s7euywh8gpv41";

        public static UI_UserSetInfoNode CreateInstance()
        {
            // Works only after BindAll has registered this class and UI_NationalFlagNode1; without
            // both, this cast or the one for child 6 fails.
            return (UI_UserSetInfoNode)UIPackage.CreateObject("Desc_UserSetName", "UserSetInfoNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Must come first, because the controller and children read below only exist after the
            // base class has parsed the XML.
            base.ConstructFromXML(xml);

            // Controllers have their own index sequence, separate from children, so index 0 here
            // is unrelated to child 0.
            m_status = this.GetControllerAt(0);
            // Child indices 0 to 14 follow the package's display order; any reorder there must be
            // matched here.
            m_background = (GImage)this.GetChildAt(0);
            m_background1 = (GComponent)this.GetChildAt(1);
            m_avatarNode = (GButton)this.GetChildAt(2);
            m_inputBg = (GImage)this.GetChildAt(3);
            m_inputBg1 = (GImage)this.GetChildAt(4);
            m_inputLabel = (GTextInput)this.GetChildAt(5);
            // The cast needs the flag item to have been built as UI_NationalFlagNode1, which
            // happens only when that extension is registered.
            m_nationalFlagNode = (UI_NationalFlagNode1)this.GetChildAt(6);
            m_tipsLabel = (GTextField)this.GetChildAt(7);
            m_okButton = (GButton)this.GetChildAt(8);
            m_closeButton = (GButton)this.GetChildAt(9);
            m_rightButton = (GButton)this.GetChildAt(10);
            m_leftButton = (GButton)this.GetChildAt(11);
            // Two separate lists at indices 12 and 13; the first holds flags and the second
            // avatars.
            m_nationalFlagList = (GList)this.GetChildAt(12);
            m_avatarList = (GList)this.GetChildAt(13);
            m_title = (GTextField)this.GetChildAt(14);
        }
    }
}
