/*
 * Maps items in the Desc_AddFriendReward FairyGUI package to C# component classes and exposes each
 * component's children as typed fields. BindAll registers each resource URL with UIObjectFactory
 * so that UIPackage.CreateObject, which every CreateInstance calls, builds the registered class.
 * It must run before any CreateInstance, or CreateObject returns a plain FairyGUI object and the
 * cast in CreateInstance throws. When FairyGUI builds a component it calls ConstructFromXML, which
 * lets the base class create the children and then caches them by display-list index. The main
 * panel holds one friend node, which holds four reward-status slots, each holding a grab-reward
 * button.
 */
namespace Desc_AddFriendReward
{
    public class Desc_AddFriendRewardBinder
    {
        public Desc_AddFriendRewardBinder()
        {
        }

        public static void BindAll()
        {
            // This URL is bound to GrabRewardStatus, not to UI_GrabRewardStatus, so every instance
            // of this item is a GrabRewardStatus. The four slot casts in
            // UI_AddFriendNode.ConstructFromXML succeed only while that type is assignable to
            // UI_GrabRewardStatus.
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_GrabRewardStatus.URL, typeof(GrabRewardStatus));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_GrabReward.URL, typeof(UI_GrabReward));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_AddFriendRewardMain.URL, typeof(UI_AddFriendRewardMain));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_AddFriendNode.URL, typeof(UI_AddFriendNode));
        }
    }

    /// <summary>
    /// Friend-reward card with 18 children. Four reward slots, for milestones named 05, 10, 20 and
    /// 40, each pair with the count field of the same number.
    /// </summary>
    public class UI_AddFriendNode : FairyGUI.GComponent
    {
        public FairyGUI.GImage m_background;
        public FairyGUI.GComponent m_topBar;
        public FairyGUI.GImage m_middleBg;
        public FairyGUI.GTextField m_title;
        public FairyGUI.GTextField m_content;
        public FairyGUI.GProgressBar m_progressBar;
        public FairyGUI.GButton m_sendNowButton;
        public FairyGUI.GLoader m_hadSentBg;
        public FairyGUI.GTextField m_sendContent;
        public FairyGUI.GTextField m_sendAppliCount;
        public UI_GrabRewardStatus m_reward05;
        public UI_GrabRewardStatus m_reward10;
        public UI_GrabRewardStatus m_reward20;
        public UI_GrabRewardStatus m_reward40;
        public FairyGUI.GTextField m_count5;
        public FairyGUI.GTextField m_count10;
        public FairyGUI.GTextField m_count20;
        public FairyGUI.GTextField m_count40;

        /// <summary>
        /// Key that BindAll passes to UIObjectFactory. It must match the URL of the package item,
        /// or the registration never applies.
        /// </summary>
        public const string URL = "ui://f4mwpx5mn2fw7";

        public UI_AddFriendNode() { }

        public static UI_AddFriendNode CreateInstance()
        {
            // Both the package name and the item name must match the editor package exactly. The
            // cast works only after BindAll has registered this type.
            return (UI_AddFriendNode)FairyGUI.UIPackage.CreateObject("Desc_AddFriendReward", "AddFriendNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // The base call must come first because it creates the children that the GetChildAt
            // calls below read. Before it, the child list is empty and every index is out of
            // range.
            base.ConstructFromXML(xml);

            // Indices 0 to 17 follow the child order in the package layout. If children are
            // reordered in the editor, a cast throws InvalidCastException or, where neighbours
            // share a type, silently binds the wrong widget.
            m_background = (FairyGUI.GImage)GetChildAt(0);
            m_topBar = (FairyGUI.GComponent)GetChildAt(1);
            m_middleBg = (FairyGUI.GImage)GetChildAt(2);
            m_title = (FairyGUI.GTextField)GetChildAt(3);
            m_content = (FairyGUI.GTextField)GetChildAt(4);
            m_progressBar = (FairyGUI.GProgressBar)GetChildAt(5);
            m_sendNowButton = (FairyGUI.GButton)GetChildAt(6);
            m_hadSentBg = (FairyGUI.GLoader)GetChildAt(7);
            m_sendContent = (FairyGUI.GTextField)GetChildAt(8);
            m_sendAppliCount = (FairyGUI.GTextField)GetChildAt(9);
            // Indices 10 to 13 must hold reward-status items. A cast to this class relies on the
            // registration in BindAll.
            m_reward05 = (UI_GrabRewardStatus)GetChildAt(10);
            m_reward10 = (UI_GrabRewardStatus)GetChildAt(11);
            m_reward20 = (UI_GrabRewardStatus)GetChildAt(12);
            m_reward40 = (UI_GrabRewardStatus)GetChildAt(13);
            m_count5 = (FairyGUI.GTextField)GetChildAt(14);
            m_count10 = (FairyGUI.GTextField)GetChildAt(15);
            m_count20 = (FairyGUI.GTextField)GetChildAt(16);
            m_count40 = (FairyGUI.GTextField)GetChildAt(17);
        }
    }

    public class UI_AddFriendRewardMain : FairyGUI.GComponent
    {
        public UI_AddFriendNode m_node;
        public FairyGUI.GButton m_closeButton;

        public const string URL = "ui://f4mwpx5mhfy20";

        public UI_AddFriendRewardMain() { }

        public static UI_AddFriendRewardMain CreateInstance()
        {
            return (UI_AddFriendRewardMain)FairyGUI.UIPackage.CreateObject("Desc_AddFriendReward", "AddFriendRewardMain");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // The child at index 0 is built as UI_AddFriendNode only because BindAll registered
            // that URL. Without the registration it would be a plain GComponent and this cast
            // would throw.
            m_node = (UI_AddFriendNode)GetChildAt(0);
            m_closeButton = (FairyGUI.GButton)GetChildAt(1);
        }
    }

    /// <summary>
    /// Derives from GButton, so the base ConstructFromXML also sets up button behaviour before the
    /// children are cached.
    /// </summary>
    public class UI_GrabReward : FairyGUI.GButton
    {
        public FairyGUI.GImage m_background;
        public FairyGUI.GTextField m_title;
        public FairyGUI.GLoader m_iconNode;
        public FairyGUI.GTextField m_countLabel;
        public FairyGUI.GGroup m_resourcesGroup;

        public const string URL = "ui://f4mwpx5mg39k6";

        public UI_GrabReward() { }

        public static UI_GrabReward CreateInstance()
        {
            return (UI_GrabReward)FairyGUI.UIPackage.CreateObject("Desc_AddFriendReward", "GrabReward");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (FairyGUI.GImage)GetChildAt(0);
            m_title = (FairyGUI.GTextField)GetChildAt(1);
            m_iconNode = (FairyGUI.GLoader)GetChildAt(2);
            m_countLabel = (FairyGUI.GTextField)GetChildAt(3);
            // A GGroup is itself an entry in the display list, so it takes index 4 after the four
            // widgets it may contain.
            m_resourcesGroup = (FairyGUI.GGroup)GetChildAt(4);
        }
    }

    public class UI_GrabRewardStatus : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_status;
        public FairyGUI.GImage m_hadGrabed;
        public UI_GrabReward m_grabReward;
        public FairyGUI.GLoader m_energyIcon;
        public FairyGUI.GTextField m_rewardCount;
        public FairyGUI.GGroup m_unReach;

        public const string URL = "ui://f4mwpx5mg39k4";

        public UI_GrabRewardStatus() { }

        public static UI_GrabRewardStatus CreateInstance()
        {
            return (UI_GrabRewardStatus)FairyGUI.UIPackage.CreateObject("Desc_AddFriendReward", "GrabRewardStatus");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Controllers are indexed separately from children, so controller 0 and child 0 are
            // different objects.
            m_status = GetControllerAt(0);
            m_hadGrabed = (FairyGUI.GImage)GetChildAt(0);
            // The nested button at index 1 must be an instance of the UI_GrabReward item, which
            // BindAll registers to this class.
            m_grabReward = (UI_GrabReward)GetChildAt(1);
            m_energyIcon = (FairyGUI.GLoader)GetChildAt(2);
            m_rewardCount = (FairyGUI.GTextField)GetChildAt(3);
            m_unReach = (FairyGUI.GGroup)GetChildAt(4);
        }
    }
}
