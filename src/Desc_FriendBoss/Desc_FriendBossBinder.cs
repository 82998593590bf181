/*
 * Registers the Desc_FriendBoss component classes with FairyGUI's UIObjectFactory, so that
 * creating a package item by one of these URLs yields the matching C# class. BindAll must run
 * before any of these items are created, including as children of other components. Otherwise
 * UIPackage.CreateObject returns base FairyGUI objects, and the CreateInstance and
 * ConstructFromXML casts in this namespace throw InvalidCastException. The registrations live in
 * the static factory, so a binder instance holds nothing.
 */
namespace Desc_FriendBoss
{
    /// <summary>
    /// Has no fields; its only members are an empty constructor and the static BindAll.
    /// </summary>
    public class Desc_FriendBossBinder
    {
        public Desc_FriendBossBinder() { }

        /// <summary>
        /// Each call maps one package item URL to one type, 41 in all. The mappings are kept in
        /// UIObjectFactory, so one call at startup covers every later creation, as long as it runs
        /// before the package items are built.
        /// </summary>
        public static void BindAll()
        {
            // The strings here are the same values as the URL constants in the classes, such as
            // UI_AddButton.URL and UI_EndProgressBarListNode.URL. The factory goes only by the
            // string passed here, not by the constant.
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td41v", typeof(UI_FriendBossRewardFirstNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td41w", typeof(UI_FriendBossRecordMainNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td41x", typeof(UI_FriendBossrewardBoxNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td41y", typeof(UI_FriendBossCrewCellNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td41z", typeof(UI_FriendBossCurrentChallenge));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td420", typeof(UI_FriendBossChallengeNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td424", typeof(UI_BossRewardItemCell));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td427", typeof(UI_FriendBossNoAssisted));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td428", typeof(UI_FriendBossRecordsNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td429", typeof(UI_FriendBossAssisted));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td42a", typeof(UI_FriendAssistedItem));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td42c", typeof(UI_FriendBossAddFriendMainNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td42e", typeof(UI_RewardItem));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td42f", typeof(UI_FriendAssistRewardsBoard));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td42k", typeof(UI_FriendItemCellsNode));
            // UI_FriendsBossFriends is the friends section nested in
            // UI_FriendBossAddFriendMainNode. That node also needs UI_FriendAssistRewardsBoard and
            // UI_AddButton registered for its casts.
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td42p", typeof(UI_FriendsBossFriends));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbi11td42r", typeof(UI_AddButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbiaq8b8", typeof(UI_FriendBossStartMainNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbiaq8b9", typeof(UI_FriendBossEndMainNode));
            // UI_FriendBossEndMainNode casts its child 17 to UI_EndProgressBarListNode, and this
            // entry is what lets that cast succeed.
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbiaq8bb", typeof(UI_EndProgressBarListNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbiaq8bc", typeof(UI_FriendBossEndProgressItem));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbiaq8be", typeof(UI_FriendBossAvatarNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbiaq8bf", typeof(UI_FriendBossEndProgressShipNode));
            // UI_RuleCellNode backs the two rule rows in UI_FriendAssistRewardsBoard.
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbiaq8bg", typeof(UI_RuleCellNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbiaq8bh", typeof(UI_SquadMainNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbiaq8bi", typeof(UI_TeamInfoCellNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbiaq8bk", typeof(UI_TeamAttrNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbiaq8bl", typeof(UI_FriendBossStartTeamCellNode));
            // UI_FriendBossAddFriendMainNode, UI_FriendBossAssisted and UI_FriendBossEndMainNode
            // cast button children to this type.
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbiex7t42u", typeof(UI_MultifunctionBigButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbikyzc10", typeof(UI_FriendBossRuleMainNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbikyzc1f", typeof(UI_MultifunctionButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbikyzc1k", typeof(UI_MateNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbikyzc1l", typeof(UI_TeamMatesNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbikyzc1m", typeof(UI_TeamRankInfo));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbikyzc1n", typeof(UI_TeamCellNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbikyzc1o", typeof(UI_TeamListNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbikyzc1p", typeof(UI_FriendsRaidersNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbikyzc1s", typeof(UI_FriendBossMainNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbimo9y42v", typeof(UI_MultifunctionSamllButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbiql8h42x", typeof(UI_FriendBossRule));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://0qndkxbiwf8j42w", typeof(UI_FriendBossRewardCoutNode));
        }
    }
}
