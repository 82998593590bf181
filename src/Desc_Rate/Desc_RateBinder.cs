using FairyGUI;

namespace Desc_Rate
{
	/// <summary>
	/// Binder for all components in this package
	/// </summary>
	public class Desc_RateBinder
	{
		/// <summary>
		/// Bind all
		/// </summary>
		public static void BindAll()
		{
			// Registers each URL so UIPackage creates these subclasses; call before creating any
			// of these components, or plain GComponents come back and the casts fail.
			UIObjectFactory.SetPackageItemExtension(UI_RatePopupNode.URL, typeof(UI_RatePopupNode));
			UIObjectFactory.SetPackageItemExtension(UI_RateStarNode.URL, typeof(UI_RateStarNode));
			UIObjectFactory.SetPackageItemExtension(UI_RateNode.URL, typeof(UI_RateNode));
		}
	}
}
