/// <summary>
/// Animation event and action names, all lower case. Effect's value is "eft", not its field name.
/// </summary>
public static class SpineEventType
{
    //动画事件类型
    public static string Particle = "particle"; //粒子
    public static string Counter = "counter"; //倒计时
    public static string Shake = "shake"; //震动
    public static string Effect = "eft"; //全屏效果

    //倒计时之间执行的动作
    public static string CounterActionCreate = "create"; //创建子弹

    public static string Sfx = "sfx"; //音效
    public static string SfxActionPlay = "play"; //播放
    public static string SfxActionLoop = "loop"; //循环
}
