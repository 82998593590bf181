/*
 * Registers the info view package's component classes with FairyGUI's object factory and defines
 * typed wrappers for them. BindAll must run before the package creates objects, so that
 * CreateObject returns these subclasses and their ConstructFromXML overrides run. At the top is
 * the main node: its base XML build creates the body, info and unlock-text children before the
 * main node casts them by index. The info node in turn nests a cd item and two info item nodes.
 * Every wrapper reads its controllers and children by fixed position, so the package layout and
 * these indices must change together.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_InfoView
{
	public class Desc_InfoViewBinder
	{
		public Desc_InfoViewBinder()
		{
		}

		/// <summary>
		/// Each SetPackageItemExtension call makes FairyGUI create the given type whenever the item
		/// with that URL is built. Objects created before this call come out as the base component
		/// type, and the casts in CreateInstance and ConstructFromXML then throw.
		/// </summary>
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(UI_InfoViewMainNode.URL, typeof(UI_InfoViewMainNode));
			UIObjectFactory.SetPackageItemExtension(UI_UnlockNeedText.URL, typeof(UI_UnlockNeedText));
			UIObjectFactory.SetPackageItemExtension(UI_InfoNode.URL, typeof(InfoNode));
			UIObjectFactory.SetPackageItemExtension(UI_BodyNode.URL, typeof(BodyNode));
			UIObjectFactory.SetPackageItemExtension(UI_InfoItemNode.URL, typeof(UI_InfoItemNode));
			UIObjectFactory.SetPackageItemExtension(UI_CdInfoItem.URL, typeof(UI_CdInfoItem));
		}
	}

	/// <summary>
	/// Holds the unit's name, icon, rarity, level and two graph nodes. It is driven by a rarity
	/// controller and a status controller.
	/// </summary>
	public class UI_BodyNode : GComponent
	{
		public Controller m_rarityIcon;
		public Controller m_status;
		public GTextField m_name;
		public GGraph m_iconSaNode;
		public GLoader m_icon;
		/// <summary>
		/// The _2 suffix is there because m_rarityIcon already names the controller at controller
		/// index 0. This loader is child 3.
		/// </summary>
		public GLoader m_rarityIcon_2;
		public GTextField m_levelText;
		public GGraph m_starSaNode;
		public const string URL = "ui://1xkxjrl9f7ij5";

		public static UI_BodyNode CreateInstance()
		{
			return (UI_BodyNode)UIPackage.CreateObject("Desc_InfoView", "BodyNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_rarityIcon = GetControllerAt(0);
			m_status = GetControllerAt(1);
			m_name = (GTextField)GetChildAt(0);
			m_iconSaNode = (GGraph)GetChildAt(1);
			m_icon = (GLoader)GetChildAt(2);
			m_rarityIcon_2 = (GLoader)GetChildAt(3);
			m_levelText = (GTextField)GetChildAt(4);
			m_starSaNode = (GGraph)GetChildAt(5);
		}
	}

	/// <summary>
	/// A small item with a background, an icon loader and a cd count text. UI_InfoNode embeds one
	/// at its child index 6.
	/// </summary>
	public class UI_CdInfoItem : GComponent
	{
		public GImage m_background;
		public GLoader m_icon;
		public GTextField m_cdCount;
		public const string URL = "ui://1xkxjrl9f7ij7";

		public static UI_CdInfoItem CreateInstance()
		{
			return (UI_CdInfoItem)UIPackage.CreateObject("Desc_InfoView", "CdInfoItem");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_icon = (GLoader)GetChildAt(1);
			m_cdCount = (GTextField)GetChildAt(2);
		}
	}

	/// <summary>
	/// UI_InfoNode uses this class twice, as m_heroFuel and m_heroAttack. Each instance has its own
	/// status controller, so the two can show different states.
	/// </summary>
	public class UI_InfoItemNode : GComponent
	{
		public Controller m_status;
		public GImage m_background;
		public GLoader m_infoItemIcon;
		public GTextField m_infoCount;
		public const string URL = "ui://1xkxjrl9f7ij6";

		public static UI_InfoItemNode CreateInstance()
		{
			return (UI_InfoItemNode)UIPackage.CreateObject("Desc_InfoView", "InfoItemNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_infoItemIcon = (GLoader)GetChildAt(1);
			m_infoCount = (GTextField)GetChildAt(2);
		}
	}

	/// <summary>
	/// The largest wrapper here: a status controller and eleven children at indices 0 to 10,
	/// including nested cd and info item nodes and an attribute list.
	/// </summary>
	public class UI_InfoNode : GComponent
	{
		public Controller m_status;
		public GImage m_background;
		public GTextField m_infoTitle;
		public GTextField m_cdLabel;
		public GTextField m_skillLabel;
		public GTextField m_skillNameLabel;
		public GGroup m_skillGrounp;
		public UI_CdInfoItem m_cdInfoItem;
		public GTextField m_descText;
		public UI_InfoItemNode m_heroFuel;
		public UI_InfoItemNode m_heroAttack;
		public GList m_attrList;
		public const string URL = "ui://1xkxjrl9f7ij4";

		public static UI_InfoNode CreateInstance()
		{
			return (UI_InfoNode)UIPackage.CreateObject("Desc_InfoView", "InfoNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_infoTitle = (GTextField)GetChildAt(1);
			m_cdLabel = (GTextField)GetChildAt(2);
			m_skillLabel = (GTextField)GetChildAt(3);
			m_skillNameLabel = (GTextField)GetChildAt(4);
			// FairyGUI groups are children too, so this group takes slot 5 between the skill texts
			// and the cd item. The field name keeps its package spelling.
			m_skillGrounp = (GGroup)GetChildAt(5);
			m_cdInfoItem = (UI_CdInfoItem)GetChildAt(6);
			m_descText = (GTextField)GetChildAt(7);
			// Indices 8 and 9 must both be built as UI_InfoItemNode; swapping either with a plain
			// component makes the cast throw.
			m_heroFuel = (UI_InfoItemNode)GetChildAt(8);
			m_heroAttack = (UI_InfoItemNode)GetChildAt(9);
			m_attrList = (GList)GetChildAt(10);
		}
	}

	public class UI_InfoViewMainNode : GComponent
	{
		public Controller m_status;
		public GImage m_background;
		/// <summary>
		/// A plain GButton cast is enough here, since any GButton subclass the package creates
		/// passes it.
		/// </summary>
		public GButton m_closeButton;
		public UI_BodyNode m_bodyNode;
		public UI_InfoNode m_infoNode;
		public UI_UnlockNeedText m_unlockNeedNode;
		public const string URL = "ui://1xkxjrl9f7ij2";

		public static UI_InfoViewMainNode CreateInstance()
		{
			return (UI_InfoViewMainNode)UIPackage.CreateObject("Desc_InfoView", "InfoViewMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_closeButton = (GButton)GetChildAt(1);
			// By the time these casts run, the base build has already created the nested body,
			// info and unlock nodes, so their own fields are already cached.
			m_bodyNode = (UI_BodyNode)GetChildAt(2);
			m_infoNode = (UI_InfoNode)GetChildAt(3);
			m_unlockNeedNode = (UI_UnlockNeedText)GetChildAt(4);
		}
	}

	/// <summary>
	/// A lock image, a demand text and the group at child 2 that arranges them. The field name
	/// m_grounp keeps its package spelling.
	/// </summary>
	public class UI_UnlockNeedText : GComponent
	{
		public GImage m_lockIcon;
		public GTextField m_demand;
		public GGroup m_grounp;
		public const string URL = "ui://1xkxjrl9f7ij3";

		public static UI_UnlockNeedText CreateInstance()
		{
			return (UI_UnlockNeedText)UIPackage.CreateObject("Desc_InfoView", "UnlockNeedText");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_lockIcon = (GImage)GetChildAt(0);
			m_demand = (GTextField)GetChildAt(1);
			m_grounp = (GGroup)GetChildAt(2);
		}
	}
}
