/*
 * Wraps the gift-pack screen's FairyGUI components in typed classes. UI_GiftPackMainNode holds a
 * UI_GiftPackNode, a tab list and a close button, and UI_GiftPackNode in turn holds a
 * UI_BuyButton, so building the main node builds the whole tree. The nested casts succeed only
 * when the package binder has registered every one of these URLs. Each class finds its parts by
 * fixed child and controller index after the base constructor has populated the display list.
 */
namespace Desc_GiftPack
{
    using FairyGUI;
    using FairyGUI.Utils;
    using UnityEngine;
    
    public class UI_GiftPackMainNode : GComponent
    {
        public UI_GiftPackNode m_node;
        public FairyGUI.GList m_tabList;
        public FairyGUI.GButton m_closeButton;
        
        public const string URL = "ui://um2yn9s1109st2";
        
        public static UI_GiftPackMainNode CreateInstance()
        {
            return (UI_GiftPackMainNode)UIPackage.CreateObject("Desc_GiftPack", "GiftPackMainNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            // This cast to UI_GiftPackNode needs child 0 to have been created through the
            // registered extension; if a plain GComponent sits there, the cast throws.
            m_node = ((UI_GiftPackNode)(this.GetChildAt(0)));
            m_tabList = ((FairyGUI.GList)(this.GetChildAt(1)));
            m_closeButton = ((FairyGUI.GButton)(this.GetChildAt(2)));
        }
    }

    /// <summary>
    /// Binds one controller and 17 children. GGroup entries such as m_dayGround and m_timeGround
    /// take their own slots in the child list like any other object, so they count when working out
    /// positions.
    /// </summary>
    public class UI_GiftPackNode : GComponent
    {
        public FairyGUI.Controller m_status;
        public FairyGUI.GLoader m_background;
        public FairyGUI.GTextField m_titleLabel;
        public FairyGUI.GTextField m_titleLabel1;
        public FairyGUI.GTextField m_titleLabel2;
        public FairyGUI.GGraph m_tempContrastNode;
        public FairyGUI.GList m_list;
        public FairyGUI.GTextField m_n22;
        public FairyGUI.GTextField m_dayLabel;
        public FairyGUI.GTextField m_n24;
        public FairyGUI.GGroup m_dayGround;
        public FairyGUI.GTextField m_timeLabel;
        public FairyGUI.GTextField m_timeValueLabel;
        public FairyGUI.GGroup m_timeGround;
        public FairyGUI.GImage m_saveBackground;
        public FairyGUI.GTextField m_saveLabel1;
        public FairyGUI.GTextField m_saveLabel2;
        public UI_BuyButton m_buyButton;
        
        public const string URL = "ui://um2yn9s1q4c6tg";
        
        public static UI_GiftPackNode CreateInstance()
        {
            return (UI_GiftPackNode)UIPackage.CreateObject("Desc_GiftPack", "GiftPackNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            m_status = this.GetControllerAt(0);
            m_background = ((FairyGUI.GLoader)(this.GetChildAt(0)));
            m_titleLabel = ((FairyGUI.GTextField)(this.GetChildAt(1)));
            m_titleLabel1 = ((FairyGUI.GTextField)(this.GetChildAt(2)));
            m_titleLabel2 = ((FairyGUI.GTextField)(this.GetChildAt(3)));
            m_tempContrastNode = ((FairyGUI.GGraph)(this.GetChildAt(4)));
            // m_list is the GList at index 5; the list's own items are not bound here.
            m_list = ((FairyGUI.GList)(this.GetChildAt(5)));
            m_n22 = ((FairyGUI.GTextField)(this.GetChildAt(6)));
            m_dayLabel = ((FairyGUI.GTextField)(this.GetChildAt(7)));
            m_n24 = ((FairyGUI.GTextField)(this.GetChildAt(8)));
            m_dayGround = ((FairyGUI.GGroup)(this.GetChildAt(9)));
            m_timeLabel = ((FairyGUI.GTextField)(this.GetChildAt(10)));
            m_timeValueLabel = ((FairyGUI.GTextField)(this.GetChildAt(11)));
            m_timeGround = ((FairyGUI.GGroup)(this.GetChildAt(12)));
            m_saveBackground = ((FairyGUI.GImage)(this.GetChildAt(13)));
            m_saveLabel1 = ((FairyGUI.GTextField)(this.GetChildAt(14)));
            m_saveLabel2 = ((FairyGUI.GTextField)(this.GetChildAt(15)));
            // Index 16 is the last child bound, so this component needs at least 17 children, and
            // this child must also be a registered UI_BuyButton.
            m_buyButton = ((UI_BuyButton)(this.GetChildAt(16)));
        }
    }

    /// <summary>
    /// A GButton subclass, so button behavior is inherited from the base class; this class only
    /// adds typed access to 13 children and one controller.
    /// </summary>
    public class UI_BuyButton : GButton
    {
        public FairyGUI.Controller m_status;
        public FairyGUI.GImage m_background;
        public FairyGUI.GTextField m_saleLabel;
        public FairyGUI.GImage m_line;
        public FairyGUI.GTextField m_priceLabel;
        public FairyGUI.GGroup m_price;
        public FairyGUI.GLoader m_resource;
        public FairyGUI.GTextField m_costLabel;
        public FairyGUI.GGroup m_resourceGroup;
        public FairyGUI.GLoader m_resource1;
        public FairyGUI.GTextField m_costLabel1;
        public FairyGUI.GGroup m_resourceGroup1;
        public FairyGUI.GImage m_line1;
        public FairyGUI.GGroup m_cost;
        
        public const string URL = "ui://um2yn9s1109st4";
        
        public static UI_BuyButton CreateInstance()
        {
            return (UI_BuyButton)UIPackage.CreateObject("Desc_GiftPack", "BuyButton");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            // The layout is image, text, image, text, group, then two loader-text-group runs at 5
            // to 7 and 8 to 10, then an image and a group. Inserting anything early in this list
            // shifts all the later indices.
            m_status = this.GetControllerAt(0);
            m_background = ((FairyGUI.GImage)(this.GetChildAt(0)));
            m_saleLabel = ((FairyGUI.GTextField)(this.GetChildAt(1)));
            m_line = ((FairyGUI.GImage)(this.GetChildAt(2)));
            m_priceLabel = ((FairyGUI.GTextField)(this.GetChildAt(3)));
            m_price = ((FairyGUI.GGroup)(this.GetChildAt(4)));
            m_resource = ((FairyGUI.GLoader)(this.GetChildAt(5)));
            m_costLabel = ((FairyGUI.GTextField)(this.GetChildAt(6)));
            m_resourceGroup = ((FairyGUI.GGroup)(this.GetChildAt(7)));
            m_resource1 = ((FairyGUI.GLoader)(this.GetChildAt(8)));
            m_costLabel1 = ((FairyGUI.GTextField)(this.GetChildAt(9)));
            m_resourceGroup1 = ((FairyGUI.GGroup)(this.GetChildAt(10)));
            m_line1 = ((FairyGUI.GImage)(this.GetChildAt(11)));
            m_cost = ((FairyGUI.GGroup)(this.GetChildAt(12)));
        }
    }

    /// <summary>
    /// Tab button with two controllers, read as index 0 and index 1, and only two children: a
    /// loader and a text field.
    /// </summary>
    public class UI_GiftTabButton : GButton
    {
        public FairyGUI.Controller m_status;
        public FairyGUI.Controller m_titleColor;
        public FairyGUI.GLoader m_background;
        public FairyGUI.GTextField m_title;
        
        public const string URL = "ui://um2yn9s1df45t9";
        
        public static UI_GiftTabButton CreateInstance()
        {
            return (UI_GiftTabButton)UIPackage.CreateObject("Desc_GiftPack", "GiftTabButton");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            m_status = this.GetControllerAt(0);
            m_titleColor = this.GetControllerAt(1);
            m_background = ((FairyGUI.GLoader)(this.GetChildAt(0)));
            m_title = ((FairyGUI.GTextField)(this.GetChildAt(1)));
        }
    }

    /// <summary>
    /// Item cell whose m_icon2 is bound as a generic GComponent, so code using it gets no typed
    /// children of its own; its nine children run from index 0 to 8.
    /// </summary>
    public class UI_ItemNode : GComponent
    {
        public FairyGUI.Controller m_backgroundColor;
        public FairyGUI.GLoader m_background;
        public FairyGUI.GLoader m_icon;
        public FairyGUI.GComponent m_icon2;
        public FairyGUI.GTextField m_countLabel;
        public FairyGUI.GImage m_n12;
        public FairyGUI.GTextField m_n13;
        public FairyGUI.GTextField m_n14;
        public FairyGUI.GGroup m_smallLabelNode;
        public FairyGUI.GTextField m_title;
        
        public const string URL = "ui://um2yn9s1109st3";
        
        public static UI_ItemNode CreateInstance()
        {
            return (UI_ItemNode)UIPackage.CreateObject("Desc_GiftPack", "ItemNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            // m_backgroundColor is controller 0, the only controller this class binds.
            m_backgroundColor = this.GetControllerAt(0);
            m_background = ((FairyGUI.GLoader)(this.GetChildAt(0)));
            m_icon = ((FairyGUI.GLoader)(this.GetChildAt(1)));
            m_icon2 = ((FairyGUI.GComponent)(this.GetChildAt(2)));
            m_countLabel = ((FairyGUI.GTextField)(this.GetChildAt(3)));
            m_n12 = ((FairyGUI.GImage)(this.GetChildAt(4)));
            m_n13 = ((FairyGUI.GTextField)(this.GetChildAt(5)));
            m_n14 = ((FairyGUI.GTextField)(this.GetChildAt(6)));
            m_smallLabelNode = ((FairyGUI.GGroup)(this.GetChildAt(7)));
            m_title = ((FairyGUI.GTextField)(this.GetChildAt(8)));
        }
    }
}
