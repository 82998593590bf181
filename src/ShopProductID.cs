/// <summary>
/// Product ids of the shop table that the code treats specially.
/// </summary>
public enum ShopProductID
{
    PREMIUM_CHEST = 301,
}
