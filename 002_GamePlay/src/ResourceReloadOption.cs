/// <summary>
/// Parts of the top bar, one bit each. A resource counter shows when its own bit or its Show bit
/// is set; only its own bit shows the add button.
/// </summary>
[System.Flags]
public enum ResourceReloadOption
{
    None = 0,
    Avatar = 1 << 0,
    ShopButton = 1 << 1,
    HonourShopButton = 1 << 2,
    Resource = 1 << 3,
    Gold = 1 << 4,
    GoldShow = 1 << 5,
    Diamond = 1 << 6,
    Gem = 1 << 7,
    GemShow = 1 << 8,
    Energy = 1 << 9,
    EnergyShow = 1 << 10,
    Honour = 1 << 11,
    HonourShow = 1 << 12,
    HonourPoint = 1 << 13,
    UniqueHonour = 1 << 14,
    UniqueHonourShow = 1 << 15,
    Revenge = 1 << 16,
    RevengeShow = 1 << 17,
    SuperRevenge = 1 << 18,
    SuperRevengeShow = 1 << 19,
    Fix = 1 << 20,
    FixShow = 1 << 21,
    Role = 1 << 22,
    Hero = 1 << 23,
    TimeItem = 1 << 24,
    PveBaseScore = 1 << 25,
    ShipAttack = 1 << 26,
    DashEnter = 1 << 27,
    FriendBossEnter = 1 << 28,
}
