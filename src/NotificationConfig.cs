/*
 * Five mutable public static string keys, each value identical to its own field name.
 */
using UnityEngine;

public class NotificationConfig
{
    public static string GameCenterLogin = "GameCenterLogin";
    public static string ChangeTime = "ChangeTime";
    public static string HttpLoading = "HttpLoading";
    public static string MonsterUnlock = "MonsterUnlock";
    public static string HeroUnlock = "HeroUnlock";
}
