/*
 * Maps each of the three Desc_FacebookShare wrapper classes to its package item URL, so that
 * UIPackage.CreateObject builds these classes. BindAll must run before any of these items is
 * created.
 */
using FairyGUI;

namespace Desc_FacebookShare
{
    public class Desc_FacebookShareBinder
    {
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(UI_ShareSaveButton.URL, typeof(UI_ShareSaveButton));
            UIObjectFactory.SetPackageItemExtension(UI_Screenshots.URL, typeof(UI_Screenshots));
            UIObjectFactory.SetPackageItemExtension(UI_ShareFacebookNode.URL, typeof(UI_ShareFacebookNode));
        }
    }
}
