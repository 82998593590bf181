/*
 * Wraps the root invitation popup and exposes its children as typed fields. Several of those
 * children are themselves the typed wrappers in this namespace (search bar, select-all row, send
 * button, friend list area). Their own ConstructFromXML runs while the base call builds this
 * component's children, so by the time these casts run, their fields are already filled. Callers
 * reach nested parts through chains such as m_search.m_inputName.
 */
using FairyGUI;

namespace Desc_FacebookInvite
{
    public class UI_FacebookSendInvitation : GComponent
    {
        public GImage m_popupBackground;
        public GComponent m_titleBackground;
        public GButton m_closeButton;
        public UI_FacebookSearch m_search;
        public UI_FacebookSelectAll m_selectAll;
        public GTextField m_titleLabel;
        public GImage m_emotionsIcon;
        public GTextField m_emotionsLabel;
        public UI_SendButton m_sendButton;
        public UI_FacebookFriendShow m_friendShow;
        public GTextField m_selectedNum;
        public GTextField m_selectedLabel;
        public GGroup m_numLabel;
        public GGroup m_main;

        public const string URL = "ui://hwv4xlj0q7vu5";

        public static UI_FacebookSendInvitation CreateInstance()
        {
            return (UI_FacebookSendInvitation)UIPackage.CreateObject("Desc_FacebookInvite", "FacebookSendInvitation");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // Child construction happens inside this call, so the fourteen lookups below depend on
            // it having finished.
            base.ConstructFromXML(xml);

            m_popupBackground = (GImage)GetChildAt(0);
            // The title background is kept as a plain GComponent, so none of its own children are
            // typed here.
            m_titleBackground = (GComponent)GetChildAt(1);
            m_closeButton = (GButton)GetChildAt(2);
            // Each typed cast here throws InvalidCastException unless the child's package item is
            // bound to that wrapper class.
            m_search = (UI_FacebookSearch)GetChildAt(3);
            m_selectAll = (UI_FacebookSelectAll)GetChildAt(4);
            m_titleLabel = (GTextField)GetChildAt(5);
            m_emotionsIcon = (GImage)GetChildAt(6);
            m_emotionsLabel = (GTextField)GetChildAt(7);
            m_sendButton = (UI_SendButton)GetChildAt(8);
            m_friendShow = (UI_FacebookFriendShow)GetChildAt(9);
            m_selectedNum = (GTextField)GetChildAt(10);
            m_selectedLabel = (GTextField)GetChildAt(11);
            // The two groups sit at indexes 12 and 13, after the other children, so the item needs
            // at least fourteen children in this order.
            m_numLabel = (GGroup)GetChildAt(12);
            m_main = (GGroup)GetChildAt(13);
        }
    }
}
