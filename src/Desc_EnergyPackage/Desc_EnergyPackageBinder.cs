/*
 * Maps two FairyGUI package item URLs to their classes; BindAll must run before those items are
 * created.
 */
using FairyGUI;

namespace Desc_EnergyPackage
{
	public class Desc_EnergyPackageBinder
	{
		public Desc_EnergyPackageBinder()
		{
		}

		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(UI_EnergyPackageMainNode.URL, typeof(UI_EnergyPackageMainNode));
			UIObjectFactory.SetPackageItemExtension(UI_EnergyPackageNode.URL, typeof(UI_EnergyPackageNode));
		}
	}
}
