/// <summary>
/// The value is the selected index of the cell controllers of the daily reward view.
/// </summary>
public enum DailyRewardType
{
    Normal = 0,     //每日
    VipTime = 1,    //VIP
    Monthly = 2,    //月卡
}
