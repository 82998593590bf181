/*
 * An entry button that shows a resource cost and colours its title by whether enough of that
 * resource is held. ResourceType picks the icon, and CostConfig stores the cost and triggers
 * Reload. Reload also runs on each ResourcesDataReloadNotification, registered in Awake and
 * removed in Dispose. Reload returns early until both the cost config and the resource type are
 * set, so they can be assigned in either order.
 */
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_CommonDashAndFriend
{
    ///<summary>
    ///Generated from FairyGUI
    ///</summary>
    public class UI_GameJionButton : GButton
    {
        private ResourceData _resourceData;
        private Dictionary<string, object> _costConfig;
        /// <summary>
        /// Holds the cost read on the last Reload that got past its early return. It keeps its
        /// previous value, 0 at first, while Reload exits early.
        /// </summary>
        public int CostCount;
        private string _resourceType;
        public Controller m_status;
        public Controller m_titleColor;
        public GLoader m_button;
        public GTextField m_title;
        public GTextField m_enterLabel;
        public GLoader m_icon;
        public GTextField m_countLabel;
        public GGroup m_costGrounp;
        public const string URL = "ui://iysasm1imo9y2";

        public UI_GameJionButton()
        {
        }

        public Dictionary<string,object> CostConfig {
            set {
                _costConfig = value;
                Reload();
            }
        }

        public string ResourceType {
            get { 
                return _resourceType;
            }
            set {
                _resourceType = value;
                // Only "energy" has an icon. Any other type clears the loader, though Reload still
                // looks up that type's data.
                if (_resourceType == "energy")
                {
                    m_icon.url = UIPackage.NormalizeURL("ui://Resource_Base/EnergyIcon");
                }
                else {
                    m_icon.url = null;
                }
            }
        }


        public override void Dispose()
        {
            // Unregisters before base disposal so the notification callback cannot call Reload on
            // a disposed button.
            QuavoLin.NotificationCenter.NotificationCenter.Default.RemoveRegister (this);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {

            base.ConstructFromResource();
            Awake();
        }

        private void Awake()
        {
            // The callback re-runs Reload so the title colour follows changes in the held resource
            // amount.
            QuavoLin.NotificationCenter.NotificationCenter.Default.Register ("ResourcesDataReloadNotification",
                this, msg => {
                    Reload();
                });
        }
      
        public void Reload() {
            if (_costConfig == null || ResourceType == null)
                return;
                
            _resourceData = DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.GetResourceData(ResourceType);

            var count = _costConfig.intValue("count");
            CostCount = count;
            m_countLabel.text = string.Format ("X{0}",count);

            // An equal amount passes: holding 5 against a cost of 5 selects "normal", while
            // holding 4 selects "notEnough".
            m_titleColor.selectedPage = _resourceData.Count >= count ? "normal" : "notEnough";
        }

        public new static UI_GameJionButton CreateInstance()
        {
            return (UI_GameJionButton)UIPackage.CreateObject("Desc_CommonDashAndFriend", "GameJionButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Controllers and children are bound by their index in the package layout order.
            m_status = GetControllerAt(0);
            m_titleColor = GetControllerAt(1);
            m_button = (GLoader)GetChildAt(0);
            m_title = (GTextField)GetChildAt(1);
            m_enterLabel = (GTextField)GetChildAt(2);
            m_icon = (GLoader)GetChildAt(3);
            m_countLabel = (GTextField)GetChildAt(4);
            m_costGrounp = (GGroup)GetChildAt(5);
        }
    }
}
