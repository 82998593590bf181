/*
 * Registers classes for nine items of the reward package with UIObjectFactory, so that objects
 * built from those items are created as these classes. BindAll must run before any of those items
 * is instantiated; objects created earlier keep the default type.
 */
using FairyGUI;

namespace Desc_Reward
{
	/// <summary>
	/// Binder for all components in this package
	/// </summary>
	public class Desc_RewardBinder
	{
		/// <summary>
		/// Bind all
		/// </summary>
		public static void BindAll()
		{
			// Seven entries use literal URLs and two use the classes' URL constants. A literal
			// must match the item's URL exactly, or that item is built as the default type and
			// casts to these classes fail.
			UIObjectFactory.SetPackageItemExtension("ui://5a4hmi8tnopz4", typeof(RewardGetNode));
			UIObjectFactory.SetPackageItemExtension("ui://5a4hmi8txpf8n", typeof(UI_RewardItemList));
			UIObjectFactory.SetPackageItemExtension("ui://5a4hmi8txpf8p", typeof(UI_RewardMainNode));
			UIObjectFactory.SetPackageItemExtension("ui://5a4hmi8txpf8q", typeof(RewardPopupNode));
			UIObjectFactory.SetPackageItemExtension("ui://5a4hmi8txpf8r", typeof(RewardIconNode));
			UIObjectFactory.SetPackageItemExtension("ui://5a4hmi8txpf8s", typeof(UI_EspecialRewardMainNode));
			UIObjectFactory.SetPackageItemExtension("ui://5a4hmi8txpf8u", typeof(UI_EspecialRewardNode));
			UIObjectFactory.SetPackageItemExtension(UI_EspecialRewardListNode.URL, typeof(UI_EspecialRewardListNode));
			UIObjectFactory.SetPackageItemExtension(UI_EspecialRewardItemNode.URL, typeof(UI_EspecialRewardItemNode));
		}
	}
}
