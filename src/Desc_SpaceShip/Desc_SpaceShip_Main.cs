/*
 * Wraps each component of the Desc_SpaceShip FairyGUI package in a typed class so game code can
 * reach its children and controllers through named fields instead of index lookups. Each class
 * pairs a package URL with a CreateInstance factory that asks UIPackage for the named resource and
 * casts it, and a ConstructFromXML override that fills every field from fixed child and controller
 * positions. Classes nest inside one another: the popup holds the part list and ship node, the
 * part list holds the lock node, the part node holds the icon, fix buttons and progress node, and
 * the reward popup holds the reward node and its list. Because of this nesting, each nested class
 * must be registered as the extension for its URL, or the parent's cast of that child fails. Until
 * construction has run, every field is null.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShip
{
	/// <summary>
	/// Evolve panel with nine children in fixed display order. Slots 0, 3, 5 and 6 are all
	/// UI_SpaceShipEvolveSaNode; the share and sure buttons at slots 7 and 8 are separate child
	/// buttons inside the root GButton.
	/// </summary>
	public class UI_SpaceShipEvolveNode : GButton
	{
		public UI_SpaceShipEvolveSaNode m_backgroundSaNode;
		public GGraph m_cover;
		public GComponent m_grade;
		public UI_SpaceShipEvolveSaNode m_showEffectNode;
		public GComponent m_titleLabel;
		public UI_SpaceShipEvolveSaNode m_foregroundSaNode;
		public UI_SpaceShipEvolveSaNode m_foregroundEffectNode;
		public GButton m_facebookShareButton;
		public GButton m_sureButton;

		public const string URL = "ui://xkglr18wrcla1p";

		/// <summary>
		/// The Desc_SpaceShip package must already be added to UIPackage. The cast succeeds only
		/// when URL is bound to this class through UIObjectFactory.SetPackageItemExtension;
		/// otherwise CreateObject builds a plain GButton and the cast throws InvalidCastException.
		/// </summary>
		public static UI_SpaceShipEvolveNode CreateInstance()
		{
			return (UI_SpaceShipEvolveNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipEvolveNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			// The base call runs first so the button keeps its own setup from the package data
			// before the child fields are read.
			base.ConstructFromXML(xml);

			// Children are read by position in the display list, so moving a child in the editor
			// shifts every index after it, and the matching cast then throws or binds the wrong
			// object. Slots 0, 3, 5 and 6 must each be created as UI_SpaceShipEvolveSaNode, which
			// needs that class registered for its URL first.
			m_backgroundSaNode = (UI_SpaceShipEvolveSaNode)GetChildAt(0);
			m_cover = (GGraph)GetChildAt(1);
			m_grade = (GComponent)GetChildAt(2);
			m_showEffectNode = (UI_SpaceShipEvolveSaNode)GetChildAt(3);
			m_titleLabel = (GComponent)GetChildAt(4);
			m_foregroundSaNode = (UI_SpaceShipEvolveSaNode)GetChildAt(5);
			m_foregroundEffectNode = (UI_SpaceShipEvolveSaNode)GetChildAt(6);
			m_facebookShareButton = (GButton)GetChildAt(7);
			m_sureButton = (GButton)GetChildAt(8);
		}
	}
	/// <summary>
	/// Holder whose only child, at index 0, is a GGraph; the evolve panel carries four of these.
	/// </summary>
	public class UI_SpaceShipEvolveSaNode : GComponent
	{
		public GGraph m_saNode;

		public const string URL = "ui://xkglr18wn2fw1y";

		public static UI_SpaceShipEvolveSaNode CreateInstance()
		{
			return (UI_SpaceShipEvolveSaNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipEvolveSaNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_saNode = (GGraph)GetChildAt(0);
		}
	}
	/// <summary>
	/// Button made of a background image, an icon loader and a title field. UI_SpaceShipPartNode
	/// holds two of them, at slots 5 and 6.
	/// </summary>
	public class UI_SpaceShipFixButton : GButton
	{
		public GImage m_background;
		public GLoader m_icon;
		public GTextField m_title;

		public const string URL = "ui://xkglr18wt8jd17";

		public static UI_SpaceShipFixButton CreateInstance()
		{
			return (UI_SpaceShipFixButton) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipFixButton");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_icon = (GLoader)GetChildAt(1);
			m_title = (GTextField)GetChildAt(2);
		}
	}
	/// <summary>
	/// Panel of eight text fields at child slots 0 to 7, plus one controller.
	/// </summary>
	public class UI_SpaceShipLockNode : GComponent
	{
		public Controller m_unlockProduction;
		public GTextField m_unlockLabel;
		public GTextField m_unlockAreaLabel;
		public GTextField m_unlockProductionLabel;
		public GTextField m_productionLabel;
		public GTextField m_everydayLabel;
		public GTextField m_everydayCountLabel;
		public GTextField m_storageLabel;
		public GTextField m_storageCountLabel;

		public const string URL = "ui://xkglr18whotgy";

		public static UI_SpaceShipLockNode CreateInstance()
		{
			return (UI_SpaceShipLockNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipLockNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controllers and children are separate lists, so controller index 0 and child index 0
			// name different objects. Removing a controller in the editor breaks only this line,
			// not the child lookups.
			m_unlockProduction = GetControllerAt(0);
			m_unlockLabel = (GTextField)GetChildAt(0);
			m_unlockAreaLabel = (GTextField)GetChildAt(1);
			m_unlockProductionLabel = (GTextField)GetChildAt(2);
			m_productionLabel = (GTextField)GetChildAt(3);
			m_everydayLabel = (GTextField)GetChildAt(4);
			m_everydayCountLabel = (GTextField)GetChildAt(5);
			m_storageLabel = (GTextField)GetChildAt(6);
			m_storageCountLabel = (GTextField)GetChildAt(7);
		}
	}
	/// <summary>
	/// Reward lock overlay with one background image and one title field. UI_SpaceShipRewardButton
	/// places it at child slot 5.
	/// </summary>
	public class UI_SpaceShipLockRewardNode : GComponent
	{
		public GImage m_background1;
		public GTextField m_titleLabel1;

		public const string URL = "ui://xkglr18wt8lh1n";

		public static UI_SpaceShipLockRewardNode CreateInstance()
		{
			return (UI_SpaceShipLockRewardNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipLockRewardNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background1 = (GImage)GetChildAt(0);
			m_titleLabel1 = (GTextField)GetChildAt(1);
		}
	}
	/// <summary>
	/// Ship display with two controllers, at controller indices 0 and 1, and eight children. The
	/// popup places it at child slot 3.
	/// </summary>
	public class UI_SpaceShipNode : GComponent
	{
		public Controller m_isUnlock;
		public Controller m_comingSoon;
		public GImage m_background;
		public GComponent m_shieldIcon;
		public GGraph m_icon;
		public GImage m_lockShipIcon;
		public GComponent m_grade;
		public GImage m_lockIcon;
		public GTextField m_shipCapAbilityLabel;
		public UI_ShipAbilityItem m_shipAbilityNode;

		public const string URL = "ui://xkglr18weute0";

		public static UI_SpaceShipNode CreateInstance()
		{
			return (UI_SpaceShipNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// The order of these two calls must match the controller order in the package:
			// swapping controllers in the editor silently swaps what m_isUnlock and m_comingSoon
			// drive, because both are plain Controller and no cast catches the change.
			m_isUnlock = GetControllerAt(0);
			m_comingSoon = GetControllerAt(1);
			m_background = (GImage)GetChildAt(0);
			m_shieldIcon = (GComponent)GetChildAt(1);
			m_icon = (GGraph)GetChildAt(2);
			m_lockShipIcon = (GImage)GetChildAt(3);
			m_grade = (GComponent)GetChildAt(4);
			m_lockIcon = (GImage)GetChildAt(5);
			m_shipCapAbilityLabel = (GTextField)GetChildAt(6);
			// The last child must be built as UI_ShipAbilityItem, so that type has to be
			// registered for its URL before this node is created.
			m_shipAbilityNode = (UI_ShipAbilityItem)GetChildAt(7);
		}
	}
	/// <summary>
	/// Part icon button whose background and icon are both loaders. UI_SpaceShipPartNode places it
	/// at child slot 1.
	/// </summary>
	public class UI_SpaceShipPartIconNode : GButton
	{
		public Controller m_status;
		public GLoader m_background;
		public GLoader m_icon;
		public GTextField m_levelLabel;
		public GImage m_selectedIcon;

		public const string URL = "ui://xkglr18weute3";

		public static UI_SpaceShipPartIconNode CreateInstance()
		{
			return (UI_SpaceShipPartIconNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipPartIconNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_background = (GLoader)GetChildAt(0);
			m_icon = (GLoader)GetChildAt(1);
			m_levelLabel = (GTextField)GetChildAt(2);
			m_selectedIcon = (GImage)GetChildAt(3);
		}
	}
	/// <summary>
	/// Derives from GLabel, so the label's own title and icon handling runs in the base call before
	/// the three children are read.
	/// </summary>
	public class UI_SpaceShipPartInfoNode : GLabel
	{
		public GComponent m_menu;
		public GLoader m_icon;
		public GTextField m_title;

		public const string URL = "ui://xkglr18wsz971v";

		public static UI_SpaceShipPartInfoNode CreateInstance()
		{
			return (UI_SpaceShipPartInfoNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipPartInfoNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_menu = (GComponent)GetChildAt(0);
			m_icon = (GLoader)GetChildAt(1);
			m_title = (GTextField)GetChildAt(2);
		}
	}
	/// <summary>
	/// Part list panel. Child 1 must be built as UI_SpaceShipLockNode and child 6 is a GList. The
	/// popup places this panel at child slot 2.
	/// </summary>
	public class UI_SpaceShipPartListNode : GComponent
	{
		public Controller m_status;
		public GImage m_background;
		public UI_SpaceShipLockNode m_unlockNode;
		public GImage m_titlebg;
		public GTextField m_titleLabel;
		public GButton m_nextBtn;
		public GButton m_previousBtn;
		public GList m_list;
		public GTextField m_comingSoonLabel;

		public const string URL = "ui://xkglr18weute6";

		public static UI_SpaceShipPartListNode CreateInstance()
		{
			return (UI_SpaceShipPartListNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipPartListNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Because child 1 is itself a typed node, its own ConstructFromXML must succeed first.
			// A failed cast inside UI_SpaceShipLockNode therefore surfaces while this list is
			// being built.
			m_status = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_unlockNode = (UI_SpaceShipLockNode)GetChildAt(1);
			m_titlebg = (GImage)GetChildAt(2);
			m_titleLabel = (GTextField)GetChildAt(3);
			m_nextBtn = (GButton)GetChildAt(4);
			m_previousBtn = (GButton)GetChildAt(5);
			m_list = (GList)GetChildAt(6);
			m_comingSoonLabel = (GTextField)GetChildAt(7);
		}
	}
	/// <summary>
	/// Part row with ten children, five of them typed wrappers. This class and every type cast at
	/// slots 1 and 4 to 8 must all be registered before a row is created.
	/// </summary>
	public class UI_SpaceShipPartNode : GComponent
	{
		public Controller m_status;
		public GImage m_background;
		public UI_SpaceShipPartIconNode m_icon;
		public GTextField m_nameLabel;
		public GButton m_costBtn;
		public UI_SocialUpgradeButton m_upgradeButton;
		public UI_SpaceShipFixButton m_resourceFixButton;
		public UI_SpaceShipFixButton m_itemFixButton;
		public UI_ShipPaFullLevelAbilityButton m_fullLevelButton;
		public UI_SpaceShipPartUpgradeProgressNode m_progress;

		public const string URL = "ui://xkglr18weuteb";

		public static UI_SpaceShipPartNode CreateInstance()
		{
			return (UI_SpaceShipPartNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipPartNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_icon = (UI_SpaceShipPartIconNode)GetChildAt(1);
			m_nameLabel = (GTextField)GetChildAt(2);
			m_costBtn = (GButton)GetChildAt(3);
			m_upgradeButton = (UI_SocialUpgradeButton)GetChildAt(4);
			// Slots 5 and 6 use the same class, so swapping the two children in the editor still
			// casts without error but swaps what m_resourceFixButton and m_itemFixButton refer to.
			m_resourceFixButton = (UI_SpaceShipFixButton)GetChildAt(5);
			m_itemFixButton = (UI_SpaceShipFixButton)GetChildAt(6);
			m_fullLevelButton = (UI_ShipPaFullLevelAbilityButton)GetChildAt(7);
			m_progress = (UI_SpaceShipPartUpgradeProgressNode)GetChildAt(8);
		}
	}
	/// <summary>
	/// Twenty-one children. The background is at slot 0, ten loaders m_n1 to m_n10 at slots 1 to
	/// 10, nine images at slots 11 to 19, and the reward icon node at slot 20.
	/// </summary>
	public class UI_SpaceShipPartUpgradeProgressNode : GComponent
	{
		public GImage m_background;
		public GLoader m_n1;
		public GLoader m_n2;
		public GLoader m_n3;
		public GLoader m_n4;
		public GLoader m_n5;
		public GLoader m_n6;
		public GLoader m_n7;
		public GLoader m_n8;
		public GLoader m_n9;
		public GLoader m_n10;
		public GImage m_n22;
		public GImage m_n23;
		public GImage m_n24;
		public GImage m_n25;
		public GImage m_n26;
		public GImage m_n27;
		public GImage m_n28;
		public GImage m_n29;
		public GImage m_n30;
		public UI_ShipPartMaxLevelRewardIconNode m_iconNode;

		public const string URL = "ui://xkglr18weutec";

		public static UI_SpaceShipPartUpgradeProgressNode CreateInstance()
		{
			return (UI_SpaceShipPartUpgradeProgressNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipPartUpgradeProgressNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			// For the loaders, the field number equals the slot: m_n7 is child 7.
			m_n1 = (GLoader)GetChildAt(1);
			m_n2 = (GLoader)GetChildAt(2);
			m_n3 = (GLoader)GetChildAt(3);
			m_n4 = (GLoader)GetChildAt(4);
			m_n5 = (GLoader)GetChildAt(5);
			m_n6 = (GLoader)GetChildAt(6);
			m_n7 = (GLoader)GetChildAt(7);
			m_n8 = (GLoader)GetChildAt(8);
			m_n9 = (GLoader)GetChildAt(9);
			m_n10 = (GLoader)GetChildAt(10);
			// For the images, the field number minus 11 gives the slot. For example, m_n25 is
			// child 25 - 11 = 14, and m_n30 is child 19.
			m_n22 = (GImage)GetChildAt(11);
			m_n23 = (GImage)GetChildAt(12);
			m_n24 = (GImage)GetChildAt(13);
			m_n25 = (GImage)GetChildAt(14);
			m_n26 = (GImage)GetChildAt(15);
			m_n27 = (GImage)GetChildAt(16);
			m_n28 = (GImage)GetChildAt(17);
			m_n29 = (GImage)GetChildAt(18);
			m_n30 = (GImage)GetChildAt(19);
			// Slot 20 is the last child. Adding a child before it in the editor moves it to slot
			// 21, and this cast then reads the wrong object.
			m_iconNode = (UI_ShipPartMaxLevelRewardIconNode)GetChildAt(20);
		}
	}
	/// <summary>
	/// Top-level ship popup. It combines a close button, the part list at slot 2, the ship node at
	/// slot 3, a tips label and the side button at slot 5.
	/// </summary>
	public class UI_SpaceShipPopupNode : GComponent
	{
		public GImage m_background;
		public GButton m_closeButton;
		public UI_SpaceShipPartListNode m_partList;
		public UI_SpaceShipNode m_spaceShip;
		public GTextField m_tipsLabel;
		public UI_SpaceShipSideButton m_sideButton;

		public const string URL = "ui://xkglr18weutei";

		public static UI_SpaceShipPopupNode CreateInstance()
		{
			return (UI_SpaceShipPopupNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipPopupNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_closeButton = (GButton)GetChildAt(1);
			m_partList = (UI_SpaceShipPartListNode)GetChildAt(2);
			m_spaceShip = (UI_SpaceShipNode)GetChildAt(3);
			m_tipsLabel = (GTextField)GetChildAt(4);
			m_sideButton = (UI_SpaceShipSideButton)GetChildAt(5);
		}
	}
	/// <summary>
	/// Production panel with thirteen children. The icon node and time node are read as GLabel, and
	/// the claim button is the last child, at slot 12.
	/// </summary>
	public class UI_SpaceShipProductionNode : GComponent
	{
		public GImage m_background;
		public GImage m_titlebg;
		public GTextField m_titleLabel;
		public GGraph m_icon;
		public GComponent m_grade;
		public GImage m_n29;
		public GImage m_n31;
		public GTextField m_storageCountLabel;
		public GTextField m_everydayCountLabel;
		public GLabel m_iconNode;
		public GTextField m_currentCountLabel;
		public GLabel m_timeNode;
		public GButton m_claimButton;

		public const string URL = "ui://xkglr18wqaunq";

		public static UI_SpaceShipProductionNode CreateInstance()
		{
			return (UI_SpaceShipProductionNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipProductionNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_titlebg = (GImage)GetChildAt(1);
			m_titleLabel = (GTextField)GetChildAt(2);
			m_icon = (GGraph)GetChildAt(3);
			m_grade = (GComponent)GetChildAt(4);
			m_n29 = (GImage)GetChildAt(5);
			m_n31 = (GImage)GetChildAt(6);
			m_storageCountLabel = (GTextField)GetChildAt(7);
			m_everydayCountLabel = (GTextField)GetChildAt(8);
			m_iconNode = (GLabel)GetChildAt(9);
			m_currentCountLabel = (GTextField)GetChildAt(10);
			m_timeNode = (GLabel)GetChildAt(11);
			m_claimButton = (GButton)GetChildAt(12);
		}
	}
	/// <summary>
	/// Production popup that wraps one UI_SpaceShipProductionNode at child slot 3, with a close
	/// button and title above it.
	/// </summary>
	public class UI_SpaceShipProductionPopupNode : GComponent
	{
		public GImage m_background;
		public GButton m_closeButton;
		public GTextField m_titleLabel;
		public UI_SpaceShipProductionNode m_spaceShipNode;

		public const string URL = "ui://xkglr18wf7kyo";

		public static UI_SpaceShipProductionPopupNode CreateInstance()
		{
			return (UI_SpaceShipProductionPopupNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipProductionPopupNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_closeButton = (GButton)GetChildAt(1);
			m_titleLabel = (GTextField)GetChildAt(2);
			m_spaceShipNode = (UI_SpaceShipProductionNode)GetChildAt(3);
		}
	}
	/// <summary>
	/// Reward button with two controllers and seven children. Child 1 is a GList and child 5 must
	/// be built as UI_SpaceShipLockRewardNode.
	/// </summary>
	public class UI_SpaceShipRewardButton : GComponent
	{
		public Controller m_status;
		public Controller m_bigReward;
		public GLoader m_background;
		public GList m_rewardList;
		public GGraph m_saNode;
		public GTextField m_titleLabel;
		public GTextField m_titleLabel1;
		public UI_SpaceShipLockRewardNode m_lockNode;
		public GImage m_reward;

		public const string URL = "ui://xkglr18wkf7i1l";

		public static UI_SpaceShipRewardButton CreateInstance()
		{
			return (UI_SpaceShipRewardButton) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipRewardButton");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controller index 0 is m_status and index 1 is m_bigReward. Both are untyped, so
			// reordering them in the editor only swaps their meaning without any error.
			m_status = GetControllerAt(0);
			m_bigReward = GetControllerAt(1);
			m_background = (GLoader)GetChildAt(0);
			m_rewardList = (GList)GetChildAt(1);
			m_saNode = (GGraph)GetChildAt(2);
			m_titleLabel = (GTextField)GetChildAt(3);
			m_titleLabel1 = (GTextField)GetChildAt(4);
			m_lockNode = (UI_SpaceShipLockRewardNode)GetChildAt(5);
			m_reward = (GImage)GetChildAt(6);
		}
	}
	/// <summary>
	/// Reward cell with one controller and nine children. Child 3 must be built as
	/// UI_SpaceShipRewardButton, so both that class and UI_SpaceShipLockRewardNode inside it must
	/// be registered.
	/// </summary>
	public class UI_SpaceShipRewardCellNode : GComponent
	{
		public Controller m_status;
		public GGraph m_tempNode;
		public GImage m_lineBg;
		public GLoader m_slotBackground;
		public UI_SpaceShipRewardButton m_rewardNode;
		public GLoader m_shipicon;
		public GImage m_line;
		public GGraph m_saNode;
		public GComponent m_gradeNode;
		public GTextField m_descLabel;

		public const string URL = "ui://xkglr18wkf7i1k";

		public static UI_SpaceShipRewardCellNode CreateInstance()
		{
			return (UI_SpaceShipRewardCellNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipRewardCellNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_tempNode = (GGraph)GetChildAt(0);
			m_lineBg = (GImage)GetChildAt(1);
			m_slotBackground = (GLoader)GetChildAt(2);
			m_rewardNode = (UI_SpaceShipRewardButton)GetChildAt(3);
			m_shipicon = (GLoader)GetChildAt(4);
			m_line = (GImage)GetChildAt(5);
			m_saNode = (GGraph)GetChildAt(6);
			m_gradeNode = (GComponent)GetChildAt(7);
			m_descLabel = (GTextField)GetChildAt(8);
		}
	}
	/// <summary>
	/// Reward list container with a GList at slot 0 and a GGraph at slot 1.
	/// </summary>
	public class UI_SpaceShipRewardListNode : GComponent
	{
		public GList m_list;
		public GGraph m_n10;

		public const string URL = "ui://xkglr18wizpp1x";

		public static UI_SpaceShipRewardListNode CreateInstance()
		{
			return (UI_SpaceShipRewardListNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipRewardListNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_list = (GList)GetChildAt(0);
			m_n10 = (GGraph)GetChildAt(1);
		}
	}
	/// <summary>
	/// Reward panel. Child 0 must be built as UI_SpaceShipSideButton and child 3 as
	/// UI_SpaceShipRewardListNode. Child 4 is a GGroup, which counts as a child slot like any other
	/// object.
	/// </summary>
	public class UI_SpaceShipRewardNode : GComponent
	{
		public UI_SpaceShipSideButton m_backButoun;
		public GGraph m_tempBackNode;
		public GImage m_background;
		public UI_SpaceShipRewardListNode m_rewardListNode;
		public GGroup m_listNode;

		public const string URL = "ui://xkglr18wkf7i1e";

		public static UI_SpaceShipRewardNode CreateInstance()
		{
			return (UI_SpaceShipRewardNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipRewardNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_backButoun = (UI_SpaceShipSideButton)GetChildAt(0);
			m_tempBackNode = (GGraph)GetChildAt(1);
			m_background = (GImage)GetChildAt(2);
			m_rewardListNode = (UI_SpaceShipRewardListNode)GetChildAt(3);
			m_listNode = (GGroup)GetChildAt(4);
		}
	}
	/// <summary>
	/// Popup whose only child, at slot 0, is the reward node. Creating it therefore builds the
	/// whole chain: reward node, side button and reward list.
	/// </summary>
	public class UI_SpaceShipRewardPopupNode : GComponent
	{
		public UI_SpaceShipRewardNode m_rewardNode;

		public const string URL = "ui://xkglr18wkf7i1d";

		public static UI_SpaceShipRewardPopupNode CreateInstance()
		{
			return (UI_SpaceShipRewardPopupNode) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipRewardPopupNode");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_rewardNode = (UI_SpaceShipRewardNode)GetChildAt(0);
		}
	}
	/// <summary>
	/// Side button with one controller, two images, an animated clip at slot 2 and a group at slot
	/// 3. The popup and the reward node each hold one.
	/// </summary>
	public class UI_SpaceShipSideButton : GButton
	{
		public Controller m_status;
		public GImage m_background;
		public GImage m_icon;
		public GMovieClip m_newIcon;
		public GGroup m_groundNode;

		public const string URL = "ui://xkglr18wkf7i1i";

		public static UI_SpaceShipSideButton CreateInstance()
		{
			return (UI_SpaceShipSideButton) UIPackage.CreateObject("Desc_SpaceShip","SpaceShipSideButton");
		}

		override public void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_icon = (GImage)GetChildAt(1);
			m_newIcon = (GMovieClip)GetChildAt(2);
			m_groundNode = (GGroup)GetChildAt(3);
		}
	}
}
