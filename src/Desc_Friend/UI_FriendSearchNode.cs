/*
 * Typed view over FriendSearchNode, split into a request section and a recommend section, each
 * with a background, a title, a list and a no-item label, plus a group at the end. The two
 * controllers, hasRequest and hasRecommend, sit at controller indices 0 and 1.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendSearchNode : GComponent
    {
        public Controller m_hasRequest;
        public Controller m_hasRecommend;
        public GImage m_requestBg;
        public GTextField m_requestLabel;
        public GList m_requestList;
        public GTextField m_noRequestLabel;
        public GImage m_recommendBg;
        public GTextField m_recommendLabel;
        public GList m_recommendList;
        public GTextField m_noRecommendLabel;
        public GGroup m_group;
        public const string URL = "ui://xxwn4js4i1m9u";

        public UI_FriendSearchNode() { }
        public static UI_FriendSearchNode CreateInstance()
        {
            return (UI_FriendSearchNode)UIPackage.CreateObject("Desc_Friend", "FriendSearchNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_hasRequest = GetControllerAt(0);
            m_hasRecommend = GetControllerAt(1);
            // Children 0 to 3 belong to the request section and 4 to 7 to the recommend section,
            // and index 8 is the group, so inserting a child in the editor shifts every later
            // cast.
            m_requestBg = (GImage)GetChildAt(0);
            m_requestLabel = (GTextField)GetChildAt(1);
            m_requestList = (GList)GetChildAt(2);
            m_noRequestLabel = (GTextField)GetChildAt(3);
            m_recommendBg = (GImage)GetChildAt(4);
            m_recommendLabel = (GTextField)GetChildAt(5);
            m_recommendList = (GList)GetChildAt(6);
            m_noRecommendLabel = (GTextField)GetChildAt(7);
            m_group = (GGroup)GetChildAt(8);
        }
    }
}
