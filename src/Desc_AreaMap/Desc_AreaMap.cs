/*
 * Registers every item of the Desc_AreaMap FairyGUI package that has a custom class and exposes
 * the children of several components as typed fields. BindAll binds most items by literal URL and
 * a few by a class's URL constant. Several constants are bound to a class other than the one
 * declaring them, so the object CreateObject builds for those items is that other class. BindAll
 * must run before any CreateInstance or nested creation, or the casts on the created objects
 * throw. Each ConstructFromXML lets the base class build the children and then caches them by
 * index, with controllers read through a separate index.
 */
namespace Desc_AreaMap
{
    public class Desc_AreaMapBinder
    {
        public Desc_AreaMapBinder()
        {
        }

        public static void BindAll()
        {
            // Every call maps one URL to one type. If the same URL were passed twice, the later
            // call's type would apply to objects created after it.
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcc8ay11", typeof(UI_ExploreCostNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcc8ay12", typeof(UI_SelectModeItemNode));
            // The items registered to AreaMapNode and the other non-prefixed types get behaviour
            // from those classes. Any cast on them depends on how those types relate to the UI_
            // classes.
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcdz1ef", typeof(AreaMapNode));
            // The URL constant of UI_AreaLockNode is bound to AreaLockNode, so CreateObject for
            // this item yields an AreaLockNode. The cast in UI_AreaLockNode.CreateInstance
            // succeeds only if AreaLockNode is assignable to UI_AreaLockNode.
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_AreaLockNode.URL, typeof(AreaLockNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklceii83s", typeof(ModeUnlockLabel));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcemof4s", typeof(UI_AreaUnlockMainNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklceute0", typeof(UI_AreaMapPopupNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklceute4", typeof(ExploreModeButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklceutec", typeof(UI_BackHomeButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklceuted", typeof(FriendBossInviteCellNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklceutee", typeof(UI_FriendBossInvitePopupNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcg4t31x", typeof(FriendBossRewardNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcg4t31y", typeof(FriendBossInfoNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcg4t320", typeof(FriendBossHelpNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcg4t324", typeof(FriendBossHelpListNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcg4t325", typeof(FriendBossHelpCellNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcg4t328", typeof(UI_FriendBossRuleNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcg4t329", typeof(FriendBossNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcg4t32a", typeof(FriendBossInviteListNode));
            // The same pattern applies here: the URL of UI_AreaMapMaskNode creates AreaMapMaskNode
            // objects.
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_AreaMapMaskNode.URL, typeof(AreaMapMaskNode));
            // This literal-URL registration decides what the child at index 4 of the mask node is
            // built as. That child is cast to UI_SelectMoveUpNode.
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklch53117", typeof(UI_SelectMoveUpNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklchu524j", typeof(UI_FriendInviteListNode));
            // The two ribbon children of the mask node, at indices 8 and 9, are cast to this
            // class, so this registration must cover their item.
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcj70b1u", typeof(UI_RibbonInfoNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklckc4v3y", typeof(AutoExploreButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklclado13", typeof(UI_SelectModeItemListNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklclado14", typeof(SelectModeNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklclado15", typeof(UI_SelectModeCostNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcmfby3m", typeof(VisitSpaceShipNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcn1at3h", typeof(UI_ModeBottomNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcn1at3i", typeof(FriendBossModeButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcn1at3j", typeof(SpaceShipDashModeButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcnopzi", typeof(UI_FriendBossPopupNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcnopzk", typeof(FriendBossOpenButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcnvvq2y", typeof(AreaUnlockPopupNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcnvvq2z", typeof(AreaModeUnlockNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcnvvq30", typeof(ModeUnlockDropNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcnvvq31", typeof(UI_FriendBossSacrificePopupNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcnvvq3a", typeof(FriendBossSacrificeNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcnvvq3b", typeof(UI_ModeUnlockPopupNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcnvvq3c", typeof(UI_FriendBossSacrificeSelectNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcosb54r", typeof(UI_ModeUnlockMainNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcpx481a", typeof(SpaceShipDashModeNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcpx481b", typeof(FriendBossModeNode));
            // The next four items are bound to the same class that declares their URL constant, so
            // their CreateInstance casts match the registration directly.
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_AreaMapBackgroundNode.URL, typeof(UI_AreaMapBackgroundNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_AreaLockBackgroundNode.URL, typeof(UI_AreaLockBackgroundNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_AreaLockSaNode.URL, typeof(UI_AreaLockSaNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_AreaMapListNode.URL, typeof(UI_AreaMapListNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcq4c646", typeof(UI_FriendBossInviteNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcs1pt4v", typeof(FacebookAreaLikeButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcs6hg5a", typeof(UI_HelpDialogNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_AddFriendButton.URL, typeof(UI_AddFriendButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklctcps3l", typeof(UI_SacrificeMonsterNode));
            // The URL of UI_AreaBattleInfoNode is bound to AreaBattleInfoNode, so instances come
            // out as that type.
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_AreaBattleInfoNode.URL, typeof(AreaBattleInfoNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcuk8yt", typeof(UI_AreaSelectModeAnimationNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcwvmf4k", typeof(FriendBossInfoRewardNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcwvmf4l", typeof(UI_FriendHelpListNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcwvmf4m", typeof(UI_FriendMaskInviteListNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xdp1cklcxnag5k", typeof(UI_MapButtonNode));
        }
    }

    /// <summary>
    /// Button with one controller and six children.
    /// </summary>
    public class UI_AddFriendButton : FairyGUI.GButton
    {
        public FairyGUI.Controller m_button;
        public FairyGUI.GImage m_n1;
        public FairyGUI.GImage m_n2;
        public FairyGUI.GImage m_n3;
        public FairyGUI.GImage m_n4;
        public FairyGUI.GTextField m_title;
        public FairyGUI.GLoader m_icon;

        public const string URL = "ui://xdp1cklct6j2o";

        public UI_AddFriendButton() { }

        public static UI_AddFriendButton CreateInstance()
        {
            return (UI_AddFriendButton)FairyGUI.UIPackage.CreateObject("Desc_AreaMap", "AddFriendButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // The controller index is independent of the child indices that follow, so both start
            // at 0.
            m_button = GetControllerAt(0);
            m_n1 = (FairyGUI.GImage)GetChildAt(0);
            m_n2 = (FairyGUI.GImage)GetChildAt(1);
            m_n3 = (FairyGUI.GImage)GetChildAt(2);
            m_n4 = (FairyGUI.GImage)GetChildAt(3);
            // The title and icon sit at indices 4 and 5, after the four images.
            m_title = (FairyGUI.GTextField)GetChildAt(4);
            m_icon = (FairyGUI.GLoader)GetChildAt(5);
        }
    }

    /// <summary>
    /// Battle-info panel whose sixteen children are arranged into two groups, normal and special,
    /// plus a close button at the end.
    /// </summary>
    public class UI_AreaBattleInfoNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_status;
        public FairyGUI.GImage m_background;
        public FairyGUI.GButton m_avatarNode;
        public FairyGUI.GButton m_button;
        public FairyGUI.GTextField m_titleLabel;
        public FairyGUI.GGroup m_normal;
        public FairyGUI.GTextField m_titleLabel1;
        public FairyGUI.GImage m_goldIcon;
        public FairyGUI.GTextField m_countLabel;
        public FairyGUI.GTextField m_userText;
        public FairyGUI.GGraph m_userNameTemNode;
        public FairyGUI.GTextField m_useText;
        public FairyGUI.GButton m_specialIcon;
        public FairyGUI.GTextField m_specialNamrText;
        public FairyGUI.GTextField m_attackText;
        public FairyGUI.GGroup m_special;
        public FairyGUI.GButton m_closeButton;

        public const string URL = "ui://xdp1cklctn3i3q";

        public UI_AreaBattleInfoNode() { }

        public static UI_AreaBattleInfoNode CreateInstance()
        {
            return (UI_AreaBattleInfoNode)FairyGUI.UIPackage.CreateObject("Desc_AreaMap", "AreaBattleInfoNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // m_status is the only controller. Which children it shows or hides is set in the
            // package, not here.
            m_status = GetControllerAt(0);
            m_background = (FairyGUI.GImage)GetChildAt(0);
            m_avatarNode = (FairyGUI.GButton)GetChildAt(1);
            m_button = (FairyGUI.GButton)GetChildAt(2);
            m_titleLabel = (FairyGUI.GTextField)GetChildAt(3);
            // The group normal sits at index 4, directly after the widgets before it. The group
            // special sits at index 14, after the widgets from index 5 onward, so a group's index
            // marks where it lies in the list.
            m_normal = (FairyGUI.GGroup)GetChildAt(4);
            m_titleLabel1 = (FairyGUI.GTextField)GetChildAt(5);
            m_goldIcon = (FairyGUI.GImage)GetChildAt(6);
            m_countLabel = (FairyGUI.GTextField)GetChildAt(7);
            m_userText = (FairyGUI.GTextField)GetChildAt(8);
            m_userNameTemNode = (FairyGUI.GGraph)GetChildAt(9);
            m_useText = (FairyGUI.GTextField)GetChildAt(10);
            m_specialIcon = (FairyGUI.GButton)GetChildAt(11);
            m_specialNamrText = (FairyGUI.GTextField)GetChildAt(12);
            m_attackText = (FairyGUI.GTextField)GetChildAt(13);
            m_special = (FairyGUI.GGroup)GetChildAt(14);
            // The close button comes last, at index 15. Inserting a child before it in the editor
            // shifts this index.
            m_closeButton = (FairyGUI.GButton)GetChildAt(15);
        }
    }

    public class UI_AreaLockBackgroundNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_comingSoon;
        public FairyGUI.GGraph m_saNode;

        public const string URL = "ui://xdp1cklcq4c643";

        public UI_AreaLockBackgroundNode() { }

        public static UI_AreaLockBackgroundNode CreateInstance()
        {
            return (UI_AreaLockBackgroundNode)FairyGUI.UIPackage.CreateObject("Desc_AreaMap", "AreaLockBackgroundNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // This controller is separate from the one of the same name in UI_AreaLockNode. Each
            // component owns its own controllers.
            m_comingSoon = GetControllerAt(0);
            m_saNode = (FairyGUI.GGraph)GetChildAt(0);
        }
    }

    public class UI_AreaLockNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_comingSoon;
        public UI_AreaLockBackgroundNode m_background;
        public FairyGUI.GLoader m_frog;
        public FairyGUI.GTextField m_areaLabel;
        public FairyGUI.GImage m_lockIcon;
        public FairyGUI.GTextField m_unlockTipLabel;

        public const string URL = "ui://xdp1cklcdz1eg";

        public UI_AreaLockNode() { }

        public static UI_AreaLockNode CreateInstance()
        {
            return (UI_AreaLockNode)FairyGUI.UIPackage.CreateObject("Desc_AreaMap", "AreaLockNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_comingSoon = GetControllerAt(0);
            // The child at index 0 is an AreaLockBackgroundNode item. BindAll binds its URL to
            // UI_AreaLockBackgroundNode, which makes this cast valid.
            m_background = (UI_AreaLockBackgroundNode)GetChildAt(0);
            // Children 1 to 4 follow the background in display order, so the background is drawn
            // beneath them.
            m_frog = (FairyGUI.GLoader)GetChildAt(1);
            m_areaLabel = (FairyGUI.GTextField)GetChildAt(2);
            m_lockIcon = (FairyGUI.GImage)GetChildAt(3);
            m_unlockTipLabel = (FairyGUI.GTextField)GetChildAt(4);
        }
    }

    public class UI_AreaLockSaNode : FairyGUI.GComponent
    {
        public FairyGUI.GGraph m_saNode;

        public const string URL = "ui://xdp1cklcq4c644";

        public UI_AreaLockSaNode() { }

        public static UI_AreaLockSaNode CreateInstance()
        {
            return (UI_AreaLockSaNode)FairyGUI.UIPackage.CreateObject("Desc_AreaMap", "AreaLockSaNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Single-child component. If the package layout gains a child before the graph, this
            // index has to change.
            m_saNode = (FairyGUI.GGraph)GetChildAt(0);
        }
    }

    public class UI_AreaMapBackgroundNode : FairyGUI.GComponent
    {
        public FairyGUI.GGraph m_saNode;

        public const string URL = "ui://xdp1cklcq4c642";

        public UI_AreaMapBackgroundNode() { }

        public static UI_AreaMapBackgroundNode CreateInstance()
        {
            return (UI_AreaMapBackgroundNode)FairyGUI.UIPackage.CreateObject("Desc_AreaMap", "AreaMapBackgroundNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // This has the same layout as UI_AreaLockSaNode, a GGraph at index 0, but belongs to a
            // separate package item with its own URL.
            m_saNode = (FairyGUI.GGraph)GetChildAt(0);
        }
    }

    public class UI_AreaMapListNode : FairyGUI.GComponent
    {
        public FairyGUI.GList m_list;
        public FairyGUI.GGraph m_n14;

        public const string URL = "ui://xdp1cklcq4c645";

        public UI_AreaMapListNode() { }

        public static UI_AreaMapListNode CreateInstance()
        {
            return (UI_AreaMapListNode)FairyGUI.UIPackage.CreateObject("Desc_AreaMap", "AreaMapListNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // The list comes before the graph in display order, so the graph at index 1 is drawn
            // over the list.
            m_list = (FairyGUI.GList)GetChildAt(0);
            m_n14 = (FairyGUI.GGraph)GetChildAt(1);
        }
    }

    public class UI_AreaMapMaskNode : FairyGUI.GComponent
    {
        /// <summary>
        /// Mask node with one controller and 17 children, indices 0 to 16, including two groups,
        /// ribbon and reward.
        /// </summary>
        public FairyGUI.Controller m_status;
        public FairyGUI.GGraph m_background;
        public FairyGUI.GImage m_light;
        public FairyGUI.GGraph m_tempNode;
        public FairyGUI.GTextField m_title;
        public UI_SelectMoveUpNode m_moveIcon;
        public FairyGUI.GTextField m_moveTitle;
        public FairyGUI.GComponent m_myEmotion;
        public FairyGUI.GComponent m_opponentEmtion;
        public UI_RibbonInfoNode m_myRibbon;
        public UI_RibbonInfoNode m_opponentRibbon;
        public FairyGUI.GGroup m_ribbon;
        public FairyGUI.GImage m_rewardBg;
        public FairyGUI.GTextField m_rewardLabel;
        public FairyGUI.GList m_rewards;
        public FairyGUI.GImage m_splitLine;
        public FairyGUI.GGroup m_reward;
        public FairyGUI.GGraph m_titleTempNode;

        public const string URL = "ui://xdp1cklcgacx16";

        public UI_AreaMapMaskNode() { }

        public static UI_AreaMapMaskNode CreateInstance()
        {
            return (UI_AreaMapMaskNode)FairyGUI.UIPackage.CreateObject("Desc_AreaMap", "AreaMapMaskNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            m_background = (FairyGUI.GGraph)GetChildAt(0);
            m_light = (FairyGUI.GImage)GetChildAt(1);
            m_tempNode = (FairyGUI.GGraph)GetChildAt(2);
            m_title = (FairyGUI.GTextField)GetChildAt(3);
            // This cast relies on BindAll binding the move-icon item to UI_SelectMoveUpNode.
            m_moveIcon = (UI_SelectMoveUpNode)GetChildAt(4);
            m_moveTitle = (FairyGUI.GTextField)GetChildAt(5);
            // Both emotion children are kept as plain GComponent, so any class registered for
            // their items is still reachable through a cast by the caller.
            m_myEmotion = (FairyGUI.GComponent)GetChildAt(6);
            m_opponentEmtion = (FairyGUI.GComponent)GetChildAt(7);
            // The player's ribbon and the opponent's ribbon are two instances of the same item,
            // told apart only by their indices, 8 and 9.
            m_myRibbon = (UI_RibbonInfoNode)GetChildAt(8);
            m_opponentRibbon = (UI_RibbonInfoNode)GetChildAt(9);
            m_ribbon = (FairyGUI.GGroup)GetChildAt(10);
            m_rewardBg = (FairyGUI.GImage)GetChildAt(11);
            m_rewardLabel = (FairyGUI.GTextField)GetChildAt(12);
            m_rewards = (FairyGUI.GList)GetChildAt(13);
            m_splitLine = (FairyGUI.GImage)GetChildAt(14);
            // The group reward at index 15 comes after the reward widgets at indices 11 to 14,
            // just as the group ribbon at index 10 follows the two ribbons.
            m_reward = (FairyGUI.GGroup)GetChildAt(15);
            // The title graph is the last child, at index 16, so it is drawn above every other
            // child of this node.
            m_titleTempNode = (FairyGUI.GGraph)GetChildAt(16);
        }
    }
}
