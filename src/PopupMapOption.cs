/// <summary>
/// Pending pop-ups of the area map, one bit each, in the order PopupDataHandler shows them.
/// </summary>
[System.Flags]
public enum PopupMapOption
{
    None = 0,
    Register = 1 << 0,
    EnergyPack = 1 << 1,
    RevengeGiftPack = 1 << 2,
    FreeGift = 1 << 3,
    AttackedReward = 1 << 4,
}
