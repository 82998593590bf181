/*
 * Single reward entry with a tips label, an icon loader over a background, and a count label at
 * children 0 to 3. Desc_GameOverBinder registers this URL to FriendsBossItemNode, so the cast in
 * CreateInstance holds only if that class derives from this one.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_GameOver
{
    public class UI_FriendsBossItemNode : GComponent
    {
        public GTextField m_tipsLabel;
        public GImage m_iconBackground;
        public GLoader m_icon;
        public GTextField m_countLabel;
        public const string URL = "ui://xlf6vswhoob61g";

        public UI_FriendsBossItemNode()
        {
        }

        public static UI_FriendsBossItemNode CreateInstance()
        {
            return (UI_FriendsBossItemNode)UIPackage.CreateObject("Desc_GameOver", "FriendsBossItemNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            m_tipsLabel = (GTextField)GetChildAt(0);
            m_iconBackground = (GImage)GetChildAt(1);
            m_icon = (GLoader)GetChildAt(2);
            m_countLabel = (GTextField)GetChildAt(3);
        }
    }
}
