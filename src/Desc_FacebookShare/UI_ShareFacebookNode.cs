/*
 * Wraps the share panel in a typed class. It exposes the same kinds of parts as UI_Screenshots in
 * a different child order, plus a share button, a save button and a controller. CreateInstance
 * builds it by name. ConstructFromXML fills the fields from the base-built children.
 */
using FairyGUI;

namespace Desc_FacebookShare
{
    public class UI_ShareFacebookNode : GComponent
    {
        public Controller m_showCodeStatus;
        public GImage m_background;
        public GComponent m_grade;
        public GComponent m_soildLabel;
        public GLoader m_shipIcon;
        public GButton m_shareButton;
        public GImage m_logo;
        public GImage m_codeImage;
        public UI_ShareSaveButton m_saveButton;

        public const string URL = "ui://tjwszx47skhz0";

        public static UI_ShareFacebookNode CreateInstance()
        {
            return (UI_ShareFacebookNode)UIPackage.CreateObject("Desc_FacebookShare", "ShareFacebookNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // This is the only cached controller. Its pages are defined in the package item, not
            // here.
            m_showCodeStatus = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_grade = (GComponent)GetChildAt(1);
            m_soildLabel = (GComponent)GetChildAt(2);
            m_shipIcon = (GLoader)GetChildAt(3);
            m_shareButton = (GButton)GetChildAt(4);
            m_logo = (GImage)GetChildAt(5);
            m_codeImage = (GImage)GetChildAt(6);
            // This cast needs the child's item to be registered as UI_ShareSaveButton, which
            // Desc_FacebookShareBinder.BindAll does.
            m_saveButton = (UI_ShareSaveButton)GetChildAt(7);
        }
    }
}
