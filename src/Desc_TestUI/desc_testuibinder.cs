/*
 * Registers sixteen URL-to-type mappings for the Desc_TestUI package with the FairyGUI object
 * factory, so later creations of these items produce the mapped types instead of plain components.
 */
using FairyGUI;

namespace Desc_TestUI
{
    public class Desc_TestUIBinder
    {
        public Desc_TestUIBinder() {
        }

        /// <summary>
        /// Must run before any Desc_TestUI item is created, including items nested inside others.
        /// UI_TestAnimationNode casts its children to UI_TestNode1 and UI_TestSaListNode, which
        /// works only when those types are already registered; otherwise the children come out as
        /// plain components and the casts throw.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension("ui://rflanoih118k50", typeof(UI_TestPopupNode));
            UIObjectFactory.SetPackageItemExtension("ui://rflanoih88b556", typeof(UI_TestHeroPopupNode));
            UIObjectFactory.SetPackageItemExtension("ui://rflanoih88b557", typeof(UI_TestMonsterPopupNode));
            UIObjectFactory.SetPackageItemExtension("ui://rflanoih88b558", typeof(UI_TestHeroMonsterAddExpNode));
            UIObjectFactory.SetPackageItemExtension("ui://rflanoihfcxg55", typeof(UI_TestUIMainNode));
            UIObjectFactory.SetPackageItemExtension("ui://rflanoihflks5b", typeof(UI_ScrollBar1_arrow1));
            UIObjectFactory.SetPackageItemExtension("ui://rflanoihflks5c", typeof(UI_ScrollBar1_arrow2));
            UIObjectFactory.SetPackageItemExtension("ui://rflanoihflks5d", typeof(UI_ScrollBar1_grip));
            UIObjectFactory.SetPackageItemExtension("ui://rflanoihg1jn54", typeof(UI_TestUINode2));
            UIObjectFactory.SetPackageItemExtension("ui://rflanoihi8v15f", typeof(UI_TestInfoMainNode));
            UIObjectFactory.SetPackageItemExtension("ui://rflanoihj5ul5g", typeof(UI_TestCopyDataNode));
            UIObjectFactory.SetPackageItemExtension("ui://rflanoihjxeg5h", typeof(UI_TestListMainNode));
            UIObjectFactory.SetPackageItemExtension("ui://rflanoihodgt51", typeof(UI_TestAnimationNode));
            UIObjectFactory.SetPackageItemExtension("ui://rflanoihodgt52", typeof(UI_TestNode1));
            UIObjectFactory.SetPackageItemExtension("ui://rflanoihpy6f59", typeof(TestSaNode));
            UIObjectFactory.SetPackageItemExtension("ui://rflanoihpy6f5a", typeof(UI_TestSaListNode));
        }
    }
}
