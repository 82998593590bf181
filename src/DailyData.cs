/// <summary>
/// Plain record of a day number and whether that day's reward has been given.
/// </summary>
public class DailyData
{
    public bool rewarded;
    public int day;

    public DailyData()
    {
    }
}
