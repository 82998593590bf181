/// <summary>
/// Pending pop-ups of the home screen, one bit each, in the order PopupDataHandler shows them.
/// </summary>
[System.Flags]
public enum PopupNodeOption
{
    PopupNodeOptionNone = 0,
    PopupNodeOptionWorldMap = 1 << 0,
    PopupNodeOptionRate = 1 << 1,
    PopupNodeOptionDayRankingReport = 1 << 2,
    PopupNodeOptionNotice = 1 << 3,
    PopupNodeOptionOfflineReward = 1 << 4,
    PopupNodeOptionPendingReward = 1 << 5,
    PopupNodeOptionFriendRequest = 1 << 6,
    PopupNodeOptionBattleRecord = 1 << 7,
    PopupNodeOptionFosterOver = 1 << 8,
    PopupNodeOptionRevengeGiftPack = 1 << 9,
    PopupNodeOptionVIPGiftPack = 1 << 10,
    PopupNodeOptionAttackedReward = 1 << 11,
    PopupNodeDaily = 1 << 12,
}
