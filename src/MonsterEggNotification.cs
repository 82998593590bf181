/*
 * Holds the notification name strings for monster egg data reloads and for egg opening finishing.
 */
using UnityEngine;
using MiviZo;
using QuavoLin;
using QuavoLin.NotificationCenter;

public class MonsterEggNotification {

    public const string ReloadMonsterEggDataNotification = "ReloadMonsterEggDataNotification";
    public const string OpenMonsterEggCompleteNotification = "OpenMonsterEggCompleteNotification";
}
