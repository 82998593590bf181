/*
 * Binds the boss message area by reading one controller and five children by fixed index once the
 * base has built them, so the fields follow the designed layer order.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    /// <summary>
    /// Binding for the boss message area; its list child is the bound list type.
    /// </summary>
    public class UI_FriendBossMessageNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_status;
        public FairyGUI.GImage m_topBg;
        public FairyGUI.GTextField m_claimLabel;
        public UI_FriendBossMessageListNode m_list;
        public FairyGUI.GTextField m_refreshLabel;
        public FairyGUI.GTextField m_tipsLabel;
        public const string URL = "ui://xxwn4js4o52p12";

        public static UI_FriendBossMessageNode CreateInstance()
        {
            // The cast holds only if this type is registered for the item; otherwise CreateObject
            // returns a plain GComponent.
            return (UI_FriendBossMessageNode)FairyGUI.UIPackage.CreateObject("Desc_Friend", "FriendBossMessageNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // Base construction must run first, as it creates the controllers and children read by
            // index below.
            base.ConstructFromXML(xml);

            m_status = this.GetControllerAt(0);
            m_topBg = (FairyGUI.GImage)this.GetChildAt(0);
            m_claimLabel = (FairyGUI.GTextField)this.GetChildAt(1);
            // Needs UI_FriendBossMessageListNode registered, or this cast throws.
            m_list = (UI_FriendBossMessageListNode)this.GetChildAt(2);
            m_refreshLabel = (FairyGUI.GTextField)this.GetChildAt(3);
            // The tips label must stay the last child, at index 4.
            m_tipsLabel = (FairyGUI.GTextField)this.GetChildAt(4);
        }
    }
}
