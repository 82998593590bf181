namespace MiviZo
{
    /// <summary>
    /// When a request shows the busy indicator: at once, after IndicatorDelay, or never.
    /// </summary>
    public enum ActivityIndicatorType
    {
        None = 0,   //不显示
        Always,     //立即显示
        Delay,      //延迟显示
    }
}
