/*
 * Defines two FairyGUI component subclasses for the PVP game-over screen that expose their
 * editor-built children as typed fields. Each CreateInstance asks UIPackage for the item by
 * package and item name and casts the result. ConstructFromXML first lets the base class build the
 * display list, then picks children and controllers out of it by position. Both steps depend on
 * the package binder's BindAll registrations having already run.
 */
namespace Desc_GameOver
{
    using FairyGUI;
    using FairyGUI.Utils;
    using UnityEngine;
    
    public class UI_PVPLoserNode : GComponent
    {
        public FairyGUI.GGraph m_loserNode;
        
        public const string URL = "ui://xlf6vswhmqs031";
        
        /// <summary>
        /// The cast succeeds only if BindAll has registered URL for this type; otherwise
        /// CreateObject returns a plain GComponent and the cast throws InvalidCastException.
        /// </summary>
        public static UI_PVPLoserNode CreateInstance()
        {
            return (UI_PVPLoserNode)UIPackage.CreateObject("Desc_GameOver", "PVPLoserNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // The base call must run before the lookup below, because it creates the children that
            // GetChildAt reads.
            base.ConstructFromXML(xml);
            
            m_loserNode = ((FairyGUI.GGraph)(this.GetChildAt(0)));
        }
    }

    public class UI_PVPResultsNode : GComponent
    {
        public FairyGUI.Controller m_results;
        public FairyGUI.GImage m_blueBackground;
        public FairyGUI.GImage m_redBackground;
        public FairyGUI.GImage m_blueUserNameBackground;
        public FairyGUI.GButton m_blueAvatarNode;
        public FairyGUI.GTextField m_blueNameText;
        public FairyGUI.GComponent m_bonus;
        public FairyGUI.GTextField m_scoreText1;
        public FairyGUI.GTextField m_blueScoreLabel;
        public FairyGUI.GTextField m_newRecord;
        public FairyGUI.GTextField m_historyHighScoreText;
        public FairyGUI.GTextField m_winLabel;
        public FairyGUI.GTextField m_loseLabel;
        public FairyGUI.GTextField m_scoreText2;
        public FairyGUI.GTextField m_redScoreLabel;
        public FairyGUI.GImage m_redUserNameBackground;
        public FairyGUI.GButton m_redAvatarNode;
        public FairyGUI.GTextField m_redNameText;
        
        public const string URL = "ui://xlf6vswhtley30";
        
        public static UI_PVPResultsNode CreateInstance()
        {
            return (UI_PVPResultsNode)UIPackage.CreateObject("Desc_GameOver", "PVPResultsNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            m_results = this.GetControllerAt(0);
            // Fields are bound by display-list index, not by name. Moving or inserting a child in
            // the editor shifts every later index, and a type mismatch makes the cast throw. Here
            // the 17 children occupy indices 0 through 16, and m_results is controller 0.
            m_blueBackground = ((FairyGUI.GImage)(this.GetChildAt(0)));
            m_redBackground = ((FairyGUI.GImage)(this.GetChildAt(1)));
            m_blueUserNameBackground = ((FairyGUI.GImage)(this.GetChildAt(2)));
            m_blueAvatarNode = ((FairyGUI.GButton)(this.GetChildAt(3)));
            m_blueNameText = ((FairyGUI.GTextField)(this.GetChildAt(4)));
            m_bonus = ((FairyGUI.GComponent)(this.GetChildAt(5)));
            m_scoreText1 = ((FairyGUI.GTextField)(this.GetChildAt(6)));
            m_blueScoreLabel = ((FairyGUI.GTextField)(this.GetChildAt(7)));
            m_newRecord = ((FairyGUI.GTextField)(this.GetChildAt(8)));
            m_historyHighScoreText = ((FairyGUI.GTextField)(this.GetChildAt(9)));
            m_winLabel = ((FairyGUI.GTextField)(this.GetChildAt(10)));
            m_loseLabel = ((FairyGUI.GTextField)(this.GetChildAt(11)));
            m_scoreText2 = ((FairyGUI.GTextField)(this.GetChildAt(12)));
            m_redScoreLabel = ((FairyGUI.GTextField)(this.GetChildAt(13)));
            m_redUserNameBackground = ((FairyGUI.GImage)(this.GetChildAt(14)));
            m_redAvatarNode = ((FairyGUI.GButton)(this.GetChildAt(15)));
            m_redNameText = ((FairyGUI.GTextField)(this.GetChildAt(16)));
        }
    }
}
