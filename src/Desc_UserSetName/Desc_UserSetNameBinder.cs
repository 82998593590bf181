/*
 * Registers the four Desc_UserSetName component classes with FairyGUI's UIObjectFactory, so that
 * package items with these URLs are built as those subclasses and not as plain components.
 */
using FairyGUI;

namespace Desc_UserSetName
{
    public class Desc_UserSetNameBinder
    {
        public Desc_UserSetNameBinder()
        {
        }

        /// <summary>
        /// Call this before any CreateInstance in this package; if it has not run, the casts there
        /// fail.
        /// </summary>
        public static void BindAll()
        {
        UIObjectFactory.SetPackageItemExtension(UI_UserSetNameMain.URL, typeof(UI_UserSetNameMain));
        UIObjectFactory.SetPackageItemExtension(UI_UserSetInfoNode.URL, typeof(UI_UserSetInfoNode));
        UIObjectFactory.SetPackageItemExtension(UI_NationalFlagNode1.URL, typeof(UI_NationalFlagNode1));
        UIObjectFactory.SetPackageItemExtension(UI_UserCustomMain.URL, typeof(UI_UserCustomMain));
        }
    }
}
