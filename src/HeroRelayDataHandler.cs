/*
 * Declares the confirm, cancel and cost notification names for hero relays, and a handler that
 * loads heroRelay.json and keeps the hero id picked for a battle relay in a public field.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using MiviZo;

public class HeroRelayNotification
{
	public const string HeroRelayConfirmNotification = "HeroRelayConfirmNotification";
	public const string HeroRelayCancelNotification = "HeroRelayCancelNotification";
	public const string HeroRelayCostNotification = "HeroRelayCostNotification";
}

internal sealed class HeroRelayDataHandler : DataHandler<HeroRelayDataHandler, Dictionary<string, object>>
{
	public int BattleRelayHeroId;

	public HeroRelayDataHandler()
		: base()
	{
		_configRelativeURL = "heroRelay.json";
		LoadConfig();
	}
}
