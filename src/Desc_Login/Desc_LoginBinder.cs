/*
 * Registers the three Desc_Login classes with UIObjectFactory so FairyGUI builds them from the
 * package. BindAll must run before any of them is created.
 */
namespace Desc_Login
{
	using FairyGUI;

	public class Desc_LoginBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(UI_RegisteredNode.URL, typeof(UI_RegisteredNode));
			UIObjectFactory.SetPackageItemExtension(UI_GuestButtonNode.URL, typeof(UI_GuestButtonNode));
			UIObjectFactory.SetPackageItemExtension(UI_LoginRegisteredMain.URL, typeof(UI_LoginRegisteredMain));
		}
	}
}
