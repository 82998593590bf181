/*
 * Registers the Desc_EmailUI package's classes with FairyGUI's object factory, so that those items
 * are later built as the mapped classes.
 */
namespace Desc_EmailUI
{
	public class Desc_EmailUIBinder
	{
		public Desc_EmailUIBinder()
		{
		}
		
		/// <summary>
		/// Must run before objects from this package are created; an item created earlier keeps its
		/// default type, and a CreateInstance cast for it fails.
		/// </summary>
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_EmailButton.URL, typeof(UI_EmailButton));
			// Some entries pass the URL as a literal string instead of a URL constant, so each
			// literal must match its editor item's URL exactly or that item keeps its default
			// type.
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://2f3yw4x8fjdu0", typeof(UI_EmailMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://2f3yw4x8fjdu4", typeof(UI_EmailItemNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(EmailCellItemNode.URL, typeof(EmailCellItemNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://2f3yw4x8fjdu7", typeof(UI_EmailInfoMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://2f3yw4x8fjdu9", typeof(UI_EmailTextContentNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://2f3yw4x8fjdua", typeof(UI_EmailInfoItemNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_EmailContentNode.URL, typeof(UI_EmailContentNode));
		}
	}
}
