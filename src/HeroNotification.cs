/*
 * String constants: notification names for hero events, and hero rarity codes.
 */
using UnityEngine;

public class HeroNotification
{
	//保存永久的hero数据
	public const string ReloadHeroDataNotification = "ReloadHeroNotification";
	//检测所有加工
	public const string CheckHeroStatusNotification = "CheckHeroStatusNotification";
	//所有使用道具
	public const string HeroUseItemEndNotification = "HeroUseItemEndNotification";
	//所有升级
	public const string HeroUpgradeEndNotification = "HeroUpgradeEndNotification";
	//解锁英雄
	public const string HeroUnlockNotification = "HeroUnlockNotification";
}

/// <summary>
/// Rarity grades as string codes: SS, S, A and B.
/// </summary>
public class HeroRarity
{
	public const string HeroRaritySS = "SS";
	public const string HeroRarityS = "S";
	public const string HeroRarityA = "A";
	public const string HeroRarityB = "B";
}
