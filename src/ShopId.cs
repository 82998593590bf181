/// <summary>
/// Shop ids as in the shop table ("shopId"); the shops are keyed by the number.
/// </summary>
public enum ShopId
{
    Normal = 1,     //商店
    Honour = 2,     //荣誉商店
}
