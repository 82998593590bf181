/*
 * Names the notifications of the hero and monster main UI as string fields whose values equal
 * their own names.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using QuavoLin;
using QuavoLin.NotificationCenter;
using DG.Tweening;


public class HeroMonsterMainUINotificationName {
	public static string TouchSelectTeamNode = "TouchSelectTeamNode";
	public static string ShowErrorTips = "ShowErrorTips";
	public static string SelectHeroExpReload = "SelectHeroExpReload";
	public static string SelectMonsterExpReload = "SelectMonsterExpReload";
}
