/*
 * Typed wrappers for components of the FairyGUI package "Desc_Common". Each class pairs a static
 * CreateInstance, which asks UIPackage.CreateObject for one named package item and casts it to the
 * class, with a ConstructFromXML override. After the base class has built the display list, that
 * override copies children, controllers and transitions into public fields by position, so callers
 * use fields instead of name lookups. Some wrappers nest others: UI_BoxInfoMianNode holds a
 * UI_BoxInfoItemNode, which holds a UI_CloseButton, and UI_ExpProgressBar holds a UI_ExpBarNode.
 * Those child types must resolve to their classes too, or the parent's casts throw.
 */
using UnityEngine;
using FairyGUI;

namespace Desc_Common
{
    /// <summary>
    /// Exposes one controller and fourteen children, indexes 0 through 13. Titles, grades and
    /// rarity icons come in numbered pairs, and each one is a separate object that callers fill on
    /// its own.
    /// </summary>
    public class UI_BoxInfoItemNode : GComponent
    {
        public FairyGUI.Controller m_status;
        public GImage m_background;
        public GComponent m_background1;
        public GTextField m_titleLabel;
        public GTextField m_title1;
        public GImage m_waveIcon;
        public GTextField m_title2;
        public GComponent m_grade1;
        public GComponent m_grade2;
        public GLoader m_rarityIcon1;
        public GLoader m_rarityIcon2;
        public UI_BlueButton5 m_okbutton;
        public GTextField m_lockString;
        public UI_CloseButton m_closeButton;
        public GRichTextField m_contentLabel;

        /// <summary>
        /// The public parameterless constructor lets a factory that knows only the type create the
        /// wrapper. All field setup waits for ConstructFromXML.
        /// </summary>
        public UI_BoxInfoItemNode()
        {
        }

        public const string URL = "ui://xg7sz14vpboig30";

        /// <summary>
        /// A null result passes through the cast unchanged. An object of any other type makes the
        /// cast throw InvalidCastException, so the package item must be bound to this class before
        /// this is called.
        /// </summary>
        public static UI_BoxInfoItemNode CreateInstance()
        {
            return (UI_BoxInfoItemNode)UIPackage.CreateObject("Desc_Common", "BoxInfoItemNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // The base call must run first because it creates the children and controllers that
            // the index lookups below read. Reading them earlier finds nothing to fetch.
            base.ConstructFromXML(xml);

            // Controllers live in their own list. Controller index 0 here and child index 0 on the
            // next line are unrelated objects.
            m_status = GetControllerAt(0);
            // Each child index is a position in the component's display order. Inserting, removing
            // or reordering children in the editor shifts every later index and makes these casts
            // fail or pick the wrong object.
            m_background = (GImage)GetChildAt(0);
            m_background1 = (GComponent)GetChildAt(1);
            m_titleLabel = (GTextField)GetChildAt(2);
            m_title1 = (GTextField)GetChildAt(3);
            m_waveIcon = (GImage)GetChildAt(4);
            m_title2 = (GTextField)GetChildAt(5);
            m_grade1 = (GComponent)GetChildAt(6);
            m_grade2 = (GComponent)GetChildAt(7);
            m_rarityIcon1 = (GLoader)GetChildAt(8);
            m_rarityIcon2 = (GLoader)GetChildAt(9);
            // Both UI_BlueButton5 and UI_CloseButton are wrapper types themselves. Children 10 and
            // 12 must be created as those classes, or these casts throw.
            m_okbutton = (UI_BlueButton5)GetChildAt(10);
            m_lockString = (GTextField)GetChildAt(11);
            m_closeButton = (UI_CloseButton)GetChildAt(12);
            m_contentLabel = (GRichTextField)GetChildAt(13);
        }
    }

    /// <summary>
    /// A wrapper whose only captured part is the info item at child 0, so the item's own fields are
    /// reached through m_node.
    /// </summary>
    public class UI_BoxInfoMianNode : GComponent
    {
        public UI_BoxInfoItemNode m_node;

        public UI_BoxInfoMianNode()
        {
        }

        public const string URL = "ui://xg7sz14vpboig2z";

        public static UI_BoxInfoMianNode CreateInstance()
        {
            return (UI_BoxInfoMianNode)UIPackage.CreateObject("Desc_Common", "BoxInfoMianNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // The cast requires child 0 to be created as UI_BoxInfoItemNode, which also gives it
            // that class's ConstructFromXML.
            m_node = (UI_BoxInfoItemNode)GetChildAt(0);
        }
    }

    /// <summary>
    /// The four images are bound by position only, so what each one shows depends on the layout and
    /// not on its field name.
    /// </summary>
    public class UI_CloseButton : GButton
    {
        public FairyGUI.Controller m_button;
        public GImage m_n1;
        public GImage m_n2;
        public GImage m_n3;
        public GImage m_n4;

        public UI_CloseButton()
        {
        }

        public const string URL = "ui://xg7sz14veute4";

        public static UI_CloseButton CreateInstance()
        {
            return (UI_CloseButton)UIPackage.CreateObject("Desc_Common", "CloseButton");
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
    /// Child 4 is a GGroup. A group occupies its own slot in the child list, so it is counted in
    /// the index sequence like any image or text.
    /// </summary>
    public class UI_CostButton : GButton
    {
        public GLoader m_icon;
        public GTextField m_title;
        public GLoader m_resource;
        public GTextField m_costLabel;
        public GGroup m_cost;

        public UI_CostButton()
        {
        }

        public const string URL = "ui://xg7sz14veutew";

        public static UI_CostButton CreateInstance()
        {
            return (UI_CostButton)UIPackage.CreateObject("Desc_Common", "CostButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_icon = (GLoader)GetChildAt(0);
            m_title = (GTextField)GetChildAt(1);
            m_resource = (GLoader)GetChildAt(2);
            m_costLabel = (GTextField)GetChildAt(3);
            m_cost = (GGroup)GetChildAt(4);
        }
    }

    /// <summary>
    /// Built on GLabel rather than GComponent. The background, count text and icon still come from
    /// fixed child positions 0 to 2.
    /// </summary>
    public class UI_DashAndFriendBossRewardItem : GLabel
    {
        public GImage m_background;
        public GTextField m_countLabel;
        public GLoader m_icon;

        public UI_DashAndFriendBossRewardItem()
        {
        }

        public const string URL = "ui://xg7sz14vaq8bg4y";

        public static UI_DashAndFriendBossRewardItem CreateInstance()
        {
            return (UI_DashAndFriendBossRewardItem)UIPackage.CreateObject("Desc_Common", "DashAndFriendBossRewardItem");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_countLabel = (GTextField)GetChildAt(1);
            m_icon = (GLoader)GetChildAt(2);
        }
    }

    public class UI_DashLeftBarNode : GComponent
    {
        /// <summary>
        /// The single image this node holds at child 0. UI_DashProgressLeftBar uses the whole node
        /// as its bar.
        /// </summary>
        public GImage m_bar;

        public UI_DashLeftBarNode()
        {
        }

        public const string URL = "ui://xg7sz14vhy22g58";

        public static UI_DashLeftBarNode CreateInstance()
        {
            return (UI_DashLeftBarNode)UIPackage.CreateObject("Desc_Common", "DashLeftBarNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_bar = (GImage)GetChildAt(0);
        }
    }

    /// <summary>
    /// Subclassing GProgressBar leaves value handling to the base class. These fields only give
    /// typed access to the background and bar children.
    /// </summary>
    public class UI_DashProgressBar : GProgressBar
    {
        public GImage m_background;
        public GImage m_bar;

        public UI_DashProgressBar()
        {
        }

        public const string URL = "ui://xg7sz14vaq8bg53";

        public static UI_DashProgressBar CreateInstance()
        {
            return (UI_DashProgressBar)UIPackage.CreateObject("Desc_Common", "DashProgressBar");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_bar = (GImage)GetChildAt(1);
        }
    }

    public class UI_DashProgressLeftBar : GProgressBar
    {
        public GImage m_background;
        /// <summary>
        /// Here the bar is a UI_DashLeftBarNode component rather than an image. The actual image
        /// sits one level down in that node's m_bar.
        /// </summary>
        public UI_DashLeftBarNode m_bar;

        public UI_DashProgressLeftBar()
        {
        }

        public const string URL = "ui://xg7sz14vaq8bg54";

        public static UI_DashProgressLeftBar CreateInstance()
        {
            return (UI_DashProgressLeftBar)UIPackage.CreateObject("Desc_Common", "DashProgressLeftBar");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_bar = (UI_DashLeftBarNode)GetChildAt(1);
        }
    }

    /// <summary>
    /// Same layout as UI_DashProgressBar, an image background and an image bar, but bound to a
    /// different package item.
    /// </summary>
    public class UI_DashProgressRightBar : GProgressBar
    {
        public GImage m_background;
        public GImage m_bar;

        public UI_DashProgressRightBar()
        {
        }

        public const string URL = "ui://xg7sz14vaq8bg55";

        public static UI_DashProgressRightBar CreateInstance()
        {
            return (UI_DashProgressRightBar)UIPackage.CreateObject("Desc_Common", "DashProgressRightBar");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_bar = (GImage)GetChildAt(1);
        }
    }

    public class UI_EduFunctionButton : GButton
    {
        public FairyGUI.Controller m_hasMessage;
        public GImage m_background;
        public GLoader m_icon;
        public GTextField m_title;
        /// <summary>
        /// Held as a plain GComponent, so only base component members are available without a
        /// further cast.
        /// </summary>
        public GComponent m_newIcon;

        public UI_EduFunctionButton()
        {
        }

        public const string URL = "ui://xg7sz14vnrb31c";

        public static UI_EduFunctionButton CreateInstance()
        {
            return (UI_EduFunctionButton)UIPackage.CreateObject("Desc_Common", "EduFunctionButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_hasMessage = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_icon = (GLoader)GetChildAt(1);
            m_title = (GTextField)GetChildAt(2);
            m_newIcon = (GComponent)GetChildAt(3);
        }
    }

    public class UI_ExpBarNode : GComponent
    {
        public GImage m_bar;
        /// <summary>
        /// Transitions have a separate index list from children and controllers. This is the
        /// component's first transition.
        /// </summary>
        public FairyGUI.Transition m_ani;

        public UI_ExpBarNode()
        {
        }

        public const string URL = "ui://xg7sz14vtcpsg3s";

        public static UI_ExpBarNode CreateInstance()
        {
            return (UI_ExpBarNode)UIPackage.CreateObject("Desc_Common", "ExpBarNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_bar = (GImage)GetChildAt(0);
            // A missing transition at index 0 leaves m_ani null, with no cast to fail. Code that
            // plays it has to expect that.
            m_ani = GetTransitionAt(0);
        }
    }

    public class UI_ExpProgressBar : GProgressBar
    {
        public GImage m_n1;
        public UI_ExpBarNode m_bar;
        public GTextField m_title;

        public UI_ExpProgressBar()
        {
        }

        public const string URL = "ui://xg7sz14vtcpsg3t";

        public static UI_ExpProgressBar CreateInstance()
        {
            return (UI_ExpProgressBar)UIPackage.CreateObject("Desc_Common", "ExpProgressBar");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_n1 = (GImage)GetChildAt(0);
            // The bar is a UI_ExpBarNode, so this progress bar carries the node's m_ani transition
            // along with its bar image.
            m_bar = (UI_ExpBarNode)GetChildAt(1);
            m_title = (GTextField)GetChildAt(2);
        }
    }

    /// <summary>
    /// Unlike most icons here, m_icon at child 1 is a GImage, not a GLoader.
    /// </summary>
    public class UI_FriendAddButton : GButton
	{
		public GImage m_background;
		public GImage m_icon;
		public GTextField m_titleLabel;

        public UI_FriendAddButton()
        {
        }

        public const string URL = "ui://xg7sz14vp48qg2m";

        public static UI_FriendAddButton CreateInstance()
        {
            return (UI_FriendAddButton)UIPackage.CreateObject("Desc_Common", "FriendAddButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_icon = (GImage)GetChildAt(1);
            m_titleLabel = (GTextField)GetChildAt(2);
        }
	}
}
