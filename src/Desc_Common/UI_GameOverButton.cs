/*
 * Wrappers for more components of the FairyGUI package "Desc_Common", mostly buttons plus a few
 * composite nodes. In each class CreateInstance builds the item named by its second argument and
 * casts it to the class. ConstructFromXML first lets the base class build the display list, then
 * stores children, controllers and transitions in public fields by index. UI_GameOverTeamNode
 * holds two UI_GrowthItemNode children, and each of those holds a UI_ExpProgressBar whose bar is a
 * UI_ExpBarNode. Creating one team node therefore walks that whole chain, and every type in it
 * must resolve to its class. All fields depend on the editor's child order staying as the indexes
 * expect.
 */
using UnityEngine;
using FairyGUI;

namespace Desc_Common
{
    /// <summary>
    /// Plain three-part button: a background image, an icon loader and a title field at children 0,
    /// 1 and 2.
    /// </summary>
    public class UI_GameOverButton : GButton
    {
        public GImage m_background;
        public GLoader m_icon;
        public GTextField m_title;

        public UI_GameOverButton()
        {
        }

        public const string URL = "ui://xg7sz14vzog5g57";

        public static UI_GameOverButton CreateInstance()
        {
            // The item name passed here must match the package item exactly. With a null result
            // the cast passes null through, and with an object of another type it throws
            // InvalidCastException.
            return (UI_GameOverButton)UIPackage.CreateObject("Desc_Common", "GameOverButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_icon = (GLoader)GetChildAt(1);
            m_title = (GTextField)GetChildAt(2);
        }
    }

    /// <summary>
    /// Both team slots share the UI_GrowthItemNode type, so that one class binding serves the hero
    /// and the monster slot alike.
    /// </summary>
    public class UI_GameOverTeamNode : GComponent
    {
        public FairyGUI.Controller m_status;
        public UI_GrowthItemNode m_heroNode;
        public UI_GrowthItemNode m_monsterNode;

        public UI_GameOverTeamNode()
        {
        }

        public const string URL = "ui://xg7sz14vaq8bg52";

        public static UI_GameOverTeamNode CreateInstance()
        {
            return (UI_GameOverTeamNode)UIPackage.CreateObject("Desc_Common", "GameOverTeamNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            // The casts only check type, not which slot is which. If children 0 and 1 were swapped
            // in the layout, m_heroNode and m_monsterNode would quietly swap with no error raised.
            m_heroNode = (UI_GrowthItemNode)GetChildAt(0);
            m_monsterNode = (UI_GrowthItemNode)GetChildAt(1);
        }
    }

    /// <summary>
    /// Uses one controller for state plus a background and a title label.
    /// </summary>
    public class UI_GotoShopButton : GButton
    {
        public FairyGUI.Controller m_status;
        public GLoader m_background;
        public GTextField m_titleLabel;

        public UI_GotoShopButton()
        {
        }

        public const string URL = "ui://xg7sz14velkwg3q";

        public static UI_GotoShopButton CreateInstance()
        {
            return (UI_GotoShopButton)UIPackage.CreateObject("Desc_Common", "GotoShopButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            // The background here is a GLoader rather than a GImage, so what it shows comes from
            // the URL assigned to the loader.
            m_background = (GLoader)GetChildAt(0);
            m_titleLabel = (GTextField)GetChildAt(1);
        }
    }

    /// <summary>
    /// Matches UI_GrayButton2 and the four-image green buttons field for field. Only the package
    /// item and URL differ, so code written against one layout reads the others the same way.
    /// </summary>
    public class UI_GrayButton1 : GButton
    {
        public FairyGUI.Controller m_button;
        public GImage m_n1;
        public GImage m_n2;
        public GImage m_n3;
        public GImage m_n4;
        public GTextField m_title;

        public UI_GrayButton1()
        {
        }

        public const string URL = "ui://xg7sz14v11td4g5j";

        public static UI_GrayButton1 CreateInstance()
        {
            return (UI_GrayButton1)UIPackage.CreateObject("Desc_Common", "GrayButton1");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // The base call has to come before the lookups, because the children and the
            // controller are created there.
            base.ConstructFromXML(xml);

            m_button = GetControllerAt(0);
            m_n1 = (GImage)GetChildAt(0);
            m_n2 = (GImage)GetChildAt(1);
            m_n3 = (GImage)GetChildAt(2);
            m_n4 = (GImage)GetChildAt(3);
            // The title follows the four images at index 4. Adding an image ahead of it in the
            // editor would move the text to index 5, and this cast would then receive an image and
            // throw.
            m_title = (GTextField)GetChildAt(4);
        }
    }

    public class UI_GrayButton2 : GButton
    {
        public FairyGUI.Controller m_button;
        public GImage m_n1;
        public GImage m_n2;
        public GImage m_n3;
        public GImage m_n4;
        public GTextField m_title;

        public UI_GrayButton2()
        {
        }

        public const string URL = "ui://xg7sz14v11td4g5i";

        /// <summary>
        /// Same creation pattern as UI_GrayButton1, with a different package item name.
        /// </summary>
        public static UI_GrayButton2 CreateInstance()
        {
            return (UI_GrayButton2)UIPackage.CreateObject("Desc_Common", "GrayButton2");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_button = GetControllerAt(0);
            m_n1 = (GImage)GetChildAt(0);
            m_n2 = (GImage)GetChildAt(1);
            m_n3 = (GImage)GetChildAt(2);
            m_n4 = (GImage)GetChildAt(3);
            m_title = (GTextField)GetChildAt(4);
        }
    }

    /// <summary>
    /// Simplest button in the package: only a background image at child 0 and a title at child 1.
    /// </summary>
    public class UI_GreenButton1 : GButton
    {
        public GImage m_background;
        public GTextField m_title;

        public UI_GreenButton1()
        {
        }

        public const string URL = "ui://xg7sz14vp5eng28";

        public static UI_GreenButton1 CreateInstance()
        {
            return (UI_GreenButton1)UIPackage.CreateObject("Desc_Common", "GreenButton1");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_title = (GTextField)GetChildAt(1);
        }
    }

    public class UI_GreenButton2 : GButton
    {
        public FairyGUI.Controller m_button;
        public GImage m_n1;
        public GImage m_n2;
        public GImage m_n3;
        public GImage m_n4;
        public GTextField m_title;

        public UI_GreenButton2()
        {
        }

        public const string URL = "ui://xg7sz14vg4t3g2d";

        public static UI_GreenButton2 CreateInstance()
        {
            return (UI_GreenButton2)UIPackage.CreateObject("Desc_Common", "GreenButton2");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_button = GetControllerAt(0);
            m_n1 = (GImage)GetChildAt(0);
            m_n2 = (GImage)GetChildAt(1);
            m_n3 = (GImage)GetChildAt(2);
            m_n4 = (GImage)GetChildAt(3);
            m_title = (GTextField)GetChildAt(4);
        }
    }

    /// <summary>
    /// The only button here with two controllers, alongside a loader background.
    /// </summary>
    public class UI_GreenButton3 : GButton
    {
        public FairyGUI.Controller m_button;
        public FairyGUI.Controller m_status;
        public GLoader m_background;
        public GTextField m_title;

        public UI_GreenButton3()
        {
        }

        public const string URL = "ui://xg7sz14vp48qg2o";

        public static UI_GreenButton3 CreateInstance()
        {
            return (UI_GreenButton3)UIPackage.CreateObject("Desc_Common", "GreenButton3");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Both controllers are plain Controller objects read by index. If their order changed
            // in the editor, m_button and m_status would swap silently, since no cast can catch
            // it.
            m_button = GetControllerAt(0);
            m_status = GetControllerAt(1);
            // As in UI_GotoShopButton, the background is a GLoader, so its content is chosen by
            // URL rather than fixed art.
            m_background = (GLoader)GetChildAt(0);
            m_title = (GTextField)GetChildAt(1);
        }
    }

    /// <summary>
    /// Shares the controller plus four images plus title layout with UI_GreenButton2 and
    /// UI_GreenButton5.
    /// </summary>
    public class UI_GreenButton4 : GButton
    {
        public FairyGUI.Controller m_button;
        public GImage m_n1;
        public GImage m_n2;
        public GImage m_n3;
        public GImage m_n4;
        public GTextField m_title;

        public UI_GreenButton4()
        {
        }

        public const string URL = "ui://xg7sz14vnyzng4j";

        public static UI_GreenButton4 CreateInstance()
        {
            return (UI_GreenButton4)UIPackage.CreateObject("Desc_Common", "GreenButton4");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_button = GetControllerAt(0);
            m_n1 = (GImage)GetChildAt(0);
            m_n2 = (GImage)GetChildAt(1);
            m_n3 = (GImage)GetChildAt(2);
            m_n4 = (GImage)GetChildAt(3);
            m_title = (GTextField)GetChildAt(4);
        }
    }

    /// <summary>
    /// Same field set as UI_GreenButton4, bound to its own package item.
    /// </summary>
    public class UI_GreenButton5 : GButton
    {
        public FairyGUI.Controller m_button;
        public GImage m_n1;
        public GImage m_n2;
        public GImage m_n3;
        public GImage m_n4;
        public GTextField m_title;

        public UI_GreenButton5()
        {
        }

        public const string URL = "ui://xg7sz14vq9y5g2w";

        public static UI_GreenButton5 CreateInstance()
        {
            return (UI_GreenButton5)UIPackage.CreateObject("Desc_Common", "GreenButton5");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_button = GetControllerAt(0);
            m_n1 = (GImage)GetChildAt(0);
            m_n2 = (GImage)GetChildAt(1);
            m_n3 = (GImage)GetChildAt(2);
            m_n4 = (GImage)GetChildAt(3);
            m_title = (GTextField)GetChildAt(4);
        }
    }

    /// <summary>
    /// Adds a resource display to the plain title button: an icon loader, a count label and a
    /// group, at children 2 to 4.
    /// </summary>
    public class UI_GreenButton6 : GButton
    {
        public GImage m_background;
        public GTextField m_title;
        public GLoader m_iconNode;
        public GTextField m_countLabel;
        public FairyGUI.GGroup m_resourcesGroup;

        public UI_GreenButton6()
        {
        }

        public const string URL = "ui://xg7sz14vix5lg4o";

        public static UI_GreenButton6 CreateInstance()
        {
            return (UI_GreenButton6)UIPackage.CreateObject("Desc_Common", "GreenButton6");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_title = (GTextField)GetChildAt(1);
            m_iconNode = (GLoader)GetChildAt(2);
            m_countLabel = (GTextField)GetChildAt(3);
            // The group counts as child 4 in the display list, after the loader and label.
            // FairyGUI.GGroup here and GGroup elsewhere name the same type under the using
            // directive.
            m_resourcesGroup = (FairyGUI.GGroup)GetChildAt(4);
        }
    }

    /// <summary>
    /// Same parts as UI_CloseButton, a controller and four images, but created from a separate
    /// package item.
    /// </summary>
    public class UI_GreenCloseButton : GButton
    {
        public FairyGUI.Controller m_button;
        public GImage m_n1;
        public GImage m_n2;
        public GImage m_n3;
        public GImage m_n4;

        public UI_GreenCloseButton()
        {
        }

        public const string URL = "ui://xg7sz14vtn3ig4n";

        public static UI_GreenCloseButton CreateInstance()
        {
            return (UI_GreenCloseButton)UIPackage.CreateObject("Desc_Common", "GreenCloseButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_button = GetControllerAt(0);
            m_n1 = (GImage)GetChildAt(0);
            m_n2 = (GImage)GetChildAt(1);
            m_n3 = (GImage)GetChildAt(2);
            m_n4 = (GImage)GetChildAt(3);
        }
    }

    /// <summary>
    /// Gathers an icon button, an experience bar, a label, an arrow image and two transitions.
    /// </summary>
    public class UI_GrowthItemNode : GComponent
    {
        public GButton m_iconNode;
        public UI_ExpProgressBar m_expBar;
        public GTextField m_expLabel;
        public GImage m_upgradeArrow;
        public FairyGUI.Transition m_expShowIn;
        public FairyGUI.Transition m_upgradeShowIn;

        public UI_GrowthItemNode()
        {
        }

        public const string URL = "ui://xg7sz14vaq8bg50";

        public static UI_GrowthItemNode CreateInstance()
        {
            return (UI_GrowthItemNode)UIPackage.CreateObject("Desc_Common", "GrowthItemNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Typed only as GButton, so any button-derived component at child 0 satisfies the
            // cast.
            m_iconNode = (GButton)GetChildAt(0);
            // Requires child 1 to be created as UI_ExpProgressBar. Through it, m_expBar.m_bar
            // reaches the UI_ExpBarNode and its transition.
            m_expBar = (UI_ExpProgressBar)GetChildAt(1);
            m_expLabel = (GTextField)GetChildAt(2);
            m_upgradeArrow = (GImage)GetChildAt(3);
            // Transitions are indexed separately from children. m_expShowIn is the first and
            // m_upgradeShowIn the second, and reordering them in the editor swaps which animation
            // each field plays.
            m_expShowIn = GetTransitionAt(0);
            m_upgradeShowIn = GetTransitionAt(1);
        }
    }

    /// <summary>
    /// Same controller and four-image layout as the close buttons, under its own package item.
    /// </summary>
    public class UI_InfoButton : GButton
    {
        public FairyGUI.Controller m_button;
        public GImage m_n1;
        public GImage m_n2;
        public GImage m_n3;
        public GImage m_n4;

        public UI_InfoButton()
        {
        }

        public const string URL = "ui://xg7sz14vhkep10";

        public static UI_InfoButton CreateInstance()
        {
            return (UI_InfoButton)UIPackage.CreateObject("Desc_Common", "InfoButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_button = GetControllerAt(0);
            m_n1 = (GImage)GetChildAt(0);
            m_n2 = (GImage)GetChildAt(1);
            m_n3 = (GImage)GetChildAt(2);
            m_n4 = (GImage)GetChildAt(3);
        }
    }

    /// <summary>
    /// The richest button layout: a state controller, two loaders, a title and a separate group of
    /// icon and label.
    /// </summary>
    public class UI_InviteButton : GButton
    {
        public FairyGUI.Controller m_status;
        public GLoader m_background;
        public GLoader m_icon;
        public GTextField m_title;
        public GImage m_safeIcon;
        public GTextField m_safeLabel;
        public GGroup m_safeGroup;

        public UI_InviteButton()
        {
        }

        public const string URL = "ui://xg7sz14vq9y5g2v";

        public static UI_InviteButton CreateInstance()
        {
            return (UI_InviteButton)UIPackage.CreateObject("Desc_Common", "InviteButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            m_background = (GLoader)GetChildAt(0);
            m_icon = (GLoader)GetChildAt(1);
            m_title = (GTextField)GetChildAt(2);
            m_safeIcon = (GImage)GetChildAt(3);
            m_safeLabel = (GTextField)GetChildAt(4);
            // The group is its own child at index 5, after the image and label at 3 and 4, so all
            // three must keep this order.
            m_safeGroup = (GGroup)GetChildAt(5);
        }
    }

    /// <summary>
    /// Unlike most nodes here, the title is child 0, ahead of the background at child 1. The index
    /// order differs from the other wrappers, and the casts depend on it.
    /// </summary>
    public class UI_ItemAttributeNode : GComponent
    {
        public FairyGUI.Controller m_status;
        public GTextField m_title;
        public GImage m_background;
        public GLoader m_icon;
        public GTextField m_valueLabel;

        public UI_ItemAttributeNode()
        {
        }

        public const string URL = "ui://xg7sz14vqjg6g2s";

        public static UI_ItemAttributeNode CreateInstance()
        {
            return (UI_ItemAttributeNode)UIPackage.CreateObject("Desc_Common", "ItemAttributeNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            m_title = (GTextField)GetChildAt(0);
            m_background = (GImage)GetChildAt(1);
            m_icon = (GLoader)GetChildAt(2);
            m_valueLabel = (GTextField)GetChildAt(3);
        }
    }

    /// <summary>
    /// Has no text field at all. Its state is carried by two controllers, and its pictures by two
    /// loaders.
    /// </summary>
    public class UI_ItemButtonNode : GButton
    {
        public FairyGUI.Controller m_rarity;
        public FairyGUI.Controller m_productStatus;
        public GLoader m_productIcon;
        public GLoader m_rarityIcon;

        public UI_ItemButtonNode()
        {
        }

        public const string URL = "ui://xg7sz14vj2ukg2u";

        public static UI_ItemButtonNode CreateInstance()
        {
            return (UI_ItemButtonNode)UIPackage.CreateObject("Desc_Common", "ItemButtonNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // m_rarity is controller 0 and m_productStatus is controller 1. Both are untyped
            // controllers, so their order in the editor must match these indexes.
            m_rarity = GetControllerAt(0);
            m_productStatus = GetControllerAt(1);
            m_productIcon = (GLoader)GetChildAt(0);
            m_rarityIcon = (GLoader)GetChildAt(1);
        }
    }
}
