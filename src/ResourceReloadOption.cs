/// <summary>
/// Parts of the top bar, one bit each, and groups of them. A resource counter shows when its own
/// bit or its Show bit is set; only its own bit shows the add button. Resource, Diamond,
/// HonourPoint and PveBaseScore are the groups the presets in UIProtocol are made of: the home bar
/// (Resource | Gold | Diamond) has the two shop buttons and energy, and the shop windows, which
/// leave Resource out, have none; Diamond is the gem counter; ResourceReloadOnlyRevenge
/// (HonourPoint) shows the revenge items; the honour shop adds its two honour counts
/// (PveBaseScore).
/// </summary>
[System.Flags]
public enum ResourceReloadOption
{
    None = 0,
    Avatar = 1 << 0,
    ShopButton = 1 << 1,
    HonourShopButton = 1 << 2,
    Resource = ShopButton | HonourShopButton | Energy,
    Gold = 1 << 4,
    GoldShow = 1 << 5,
    Diamond = Gem,
    Gem = 1 << 7,
    GemShow = 1 << 8,
    Energy = 1 << 9,
    EnergyShow = 1 << 10,
    Honour = 1 << 11,
    HonourShow = 1 << 12,
    HonourPoint = Revenge | SuperRevenge,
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
    PveBaseScore = HonourShow | UniqueHonourShow,
    ShipAttack = 1 << 26,
    DashEnter = 1 << 27,
    FriendBossEnter = 1 << 28,
}
