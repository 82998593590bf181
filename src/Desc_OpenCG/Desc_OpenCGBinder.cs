/*
 * Registers the ten Desc_OpenCG classes with UIObjectFactory, mapping each package item address to
 * its type. BindAll must run before any of these components is created, and that includes ones
 * nested inside others, such as the dialogue node, buttons and SaNode containers that OpenCGMain
 * casts its children to.
 */
namespace Desc_OpenCG
{
	using FairyGUI;

	public class Desc_OpenCGBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(UI_OpenCGMain.URL, typeof(UI_OpenCGMain));
			UIObjectFactory.SetPackageItemExtension(UI_OpenCGDialogueNode.URL, typeof(UI_OpenCGDialogueNode));
			UIObjectFactory.SetPackageItemExtension(UI_DialogueTextNode.URL, typeof(UI_DialogueTextNode));
			UIObjectFactory.SetPackageItemExtension(UI_DialogueIcon.URL, typeof(UI_DialogueIcon));
			UIObjectFactory.SetPackageItemExtension(UI_DialogueIcon2.URL, typeof(UI_DialogueIcon2));
			UIObjectFactory.SetPackageItemExtension(UI_SaveButton.URL, typeof(UI_SaveButton));
			UIObjectFactory.SetPackageItemExtension(UI_IgnoreButton.URL, typeof(UI_IgnoreButton));
			UIObjectFactory.SetPackageItemExtension(UI_SmokeSaNode.URL, typeof(UI_SmokeSaNode));
			UIObjectFactory.SetPackageItemExtension(UI_OpenCGSaNode.URL, typeof(UI_OpenCGSaNode));
			UIObjectFactory.SetPackageItemExtension(UI_DialogueTextNode1.URL, typeof(UI_DialogueTextNode1));
		}
	}
}
