/*
 * Wraps the Desc_Icon package's AvatarIconNode button in typed fields: CreateInstance builds it
 * from the package, and ConstructFromXML binds the selection controller, the avatar button and the
 * select icon.
 */
namespace Desc_Icon
{
    using FairyGUI;
    using FairyGUI.Utils;
    using UnityEngine;
    
    public class UI_AvatarIconNode : GButton
    {
        public FairyGUI.Controller m_selected;
        
        public FairyGUI.GButton m_avatar;
        public FairyGUI.GImage m_selectIcon;
        
        public const string URL = "ui://xm0bjz54g4t3o";
        
        public static UI_AvatarIconNode CreateInstance()
        {
            return (UI_AvatarIconNode)UIPackage.CreateObject("Desc_Icon", "AvatarIconNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // The base call builds the children and controllers first. The lookups below read them
            // by position, so their order in the package component must match these indexes and
            // casts.
            base.ConstructFromXML(xml);
            
            m_selected = this.GetControllerAt(0);
            m_avatar = ((FairyGUI.GButton)(this.GetChildAt(0)));
            m_selectIcon = ((FairyGUI.GImage)(this.GetChildAt(1)));
        }
    }
}
