using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using FairyGUI.Utils;
using QuavoLin;
using QuavoLin.LoadingSystem;
using QuavoLin.NotificationCenter;
using QuavoLin.Button;
using QuavoLin.MiscUIPool;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

using Desc_EduHeroMonster = PackageDescriptions.Desc_EduHeroMonster;

/// <summary>
/// Notification keys for the hero and monster screens. Each value matches its field name.
/// </summary>
public class HeroMonsterMainUINotificationName {
	public static string TouchSelectTeamNode = "TouchSelectTeamNode";
	public static string ShowErrorTips = "ShowErrorTips";
	public static string SelectHeroExpReload = "SelectHeroExpReload";
	public static string SelectMonsterExpReload = "SelectMonsterExpReload";
}
