using FairyGUI;

namespace Desc_RegisterNotification
{
	/// <summary>
	/// Binder for all components in this package
	/// </summary>
	public class Desc_RegisterNotificationBinder
	{
		/// <summary>
		/// Bind all
		/// </summary>
		public static void BindAll()
		{
			// Registers both subclasses; this must run before creation for the casts in
			// CreateInstance to succeed.
			UIObjectFactory.SetPackageItemExtension(UI_RegisterNotificationMainNode.URL, typeof(UI_RegisterNotificationMainNode));
			UIObjectFactory.SetPackageItemExtension(UI_RegisterNode.URL, typeof(UI_RegisterNode));
		}
	}
}
