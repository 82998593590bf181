/// <summary>
/// Names GiftPackDataHandler posts: one after SetGiftPack reloads data, one after a successful
/// sale.
/// </summary>
public class GiftPackDataNotification
{
    public const string GiftPackDataReloadNotification = "GiftPackDataReloadNotification";						// 當資料重新載入時發佈
    public const string GiftPackDataTakeEffectNotification = "GiftPackDataTakeEffectNotification";						// 當復仇禮包生效時發佈
}
