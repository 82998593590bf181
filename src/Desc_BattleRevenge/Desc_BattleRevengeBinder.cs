/*
 * Registers classes for five Desc_BattleRevenge package items with UIObjectFactory, so that
 * creating those items, directly or nested, builds the registered class; it must run before any of
 * them is created.
 */
using FairyGUI;

namespace Desc_BattleRevenge
{
	public class Desc_BattleRevengeBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension("ui://qua4agj8gzxmh", typeof(UI_RevengeListNode));
			UIObjectFactory.SetPackageItemExtension("ui://qua4agj8libz3", typeof(UI_BattleRevengeMainNode));
			UIObjectFactory.SetPackageItemExtension("ui://qua4agj8libz5", typeof(UI_RevengeButton));
			UIObjectFactory.SetPackageItemExtension("ui://qua4agj8libz6", typeof(RevengeCellItem));
			UIObjectFactory.SetPackageItemExtension("ui://qua4agj8r7y4f", typeof(UI_RevengeMainNode));
		}
	}
}
