/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Binds twelve children, indices 0 to 11, to typed fields; there is no controller. Every index
    /// is fixed, so moving one child in the package shifts the type expected at each later
    /// position.
    /// </summary>
    public class UI_MonsterArchiveDetailMain : GComponent
    {
        public GImage m_background;
        public GButton m_closeButton;
        public GLoader m_icon;
        public GTextField m_titleText;
        public GComponent m_gradeNode;
        public GImage m_infoBackgrund;
        public GImage m_background1;
        public GTextField m_skillDescLabel;
        public GTextField m_coolDownLabel;
        public UI_MonsterAttributeInfoNode m_cdNode;
        public GList m_attributeListNode;
        public GTextField m_descLabel;
		public const string URL = "ui://xwtc9pn8f6ml3v";

		public static UI_MonsterArchiveDetailMain CreateInstance()
		{
			// If the package is not available or yields another type, the result is null or the
			// cast throws; callers should expect either outcome.
			return (UI_MonsterArchiveDetailMain)UIPackage.CreateObject("Desc_EduHeroMonster","MonsterArchiveDetailMain");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Worked case: if a new element were inserted at index 0, the GImage now at 0 would
            // move to 1, where a GButton is expected. The cast on the next line would then throw
            // InvalidCastException.
            m_background = (GImage)GetChildAt(0);
            m_closeButton = (GButton)GetChildAt(1);
            m_icon = (GLoader)GetChildAt(2);
            m_titleText = (GTextField)GetChildAt(3);
            // m_gradeNode is typed only as GComponent, so its inner parts are reached through its
            // own child API rather than through named fields.
            m_gradeNode = (GComponent)GetChildAt(4);
            m_infoBackgrund = (GImage)GetChildAt(5);
            m_background1 = (GImage)GetChildAt(6);
            m_skillDescLabel = (GTextField)GetChildAt(7);
            m_coolDownLabel = (GTextField)GetChildAt(8);
            // Same UI_MonsterAttributeInfoNode type that UI_MonsterInfoUpgradeLevelNode uses for
            // its m_cdNode. The object at index 9 must be an instance of that class.
            m_cdNode = (UI_MonsterAttributeInfoNode)GetChildAt(9);
            m_attributeListNode = (GList)GetChildAt(10);
            m_descLabel = (GTextField)GetChildAt(11);
        }
    }
}
