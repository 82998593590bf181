/*
 * Maps two FairyGUI package item URLs to the classes instantiated for them.
 */
using FairyGUI;

namespace Desc_EmotionUI
{
	public class Desc_EmotionUIBinder
	{
		public Desc_EmotionUIBinder()
		{
		}

		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(UI_SloganNode.URL, typeof(UI_SloganNode));
			// The emotion item is mapped to EmotionNode rather than UI_EmotionNode, so that item
			// is built as EmotionNode.
			UIObjectFactory.SetPackageItemExtension(UI_EmotionNode.URL, typeof(EmotionNode));
		}
	}
}
