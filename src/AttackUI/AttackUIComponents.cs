/*
 * Typed wrappers for the AttackUI FairyGUI package: each class pairs a URL constant with a
 * CreateInstance factory and a ConstructFromXML override that stores children and controllers in
 * public fields. Creation goes through UIPackage.CreateObject, which builds the object from
 * package data and calls ConstructFromXML while doing so. Each override lets the base build the
 * children first, then reads them by position and casts each to the element kind expected there.
 * Several wrappers hold other wrappers from this file as children, such as the box sprites holding
 * progress bars and UI_WaveNode holding UI_EventTimeBar. Those nested casts pass only when the
 * inner classes are registered as package item extensions too.
 */
namespace AttackUI
{
	public class UI_EventRewardLabel: FairyGUI.GComponent
	{
		/// <summary>
		/// Assigned in ConstructFromXML from child 0, so it is null between construction and that
		/// call.
		/// </summary>
		public FairyGUI.GTextField m_label;
		/// <summary>
		/// Package item URL for this component, used as the key when
		/// UIObjectFactory.SetPackageItemExtension maps the item to this class.
		/// </summary>
		public const string URL = "ui://x4mpde7ci0404t";
		/// <summary>
		/// Left empty because the factory creates registered classes without arguments; every field
		/// is filled later by ConstructFromXML.
		/// </summary>
		public UI_EventRewardLabel()
		{
		}

		/// <summary>
		/// Builds the EventRewardLabel item from the AttackUI package and casts the result. The
		/// cast throws InvalidCastException unless this URL is registered to UI_EventRewardLabel,
		/// because otherwise the package produces a plain GComponent.
		/// </summary>
		public static UI_EventRewardLabel CreateInstance()
		{
			return (UI_EventRewardLabel)FairyGUI.UIPackage.CreateObject("AttackUI", "EventRewardLabel");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			// The base call must come first: it creates the children and controllers that the
			// GetChildAt lookups below index into.
			base.ConstructFromXML(xml);
			// Children are read by position, not by name. Reordering the component's children in
			// the package changes which object lands here and can make the cast throw.
			m_label = (FairyGUI.GTextField)GetChildAt(0);
		}
	}
}
namespace AttackUI
{
	/// <summary>
	/// Subclasses GProgressBar, so value handling comes from the base class while the fields below
	/// only expose its parts.
	/// </summary>
	public class UI_EventRewardNode: FairyGUI.GProgressBar
	{
		public FairyGUI.GImage m_background;
		public FairyGUI.GImage m_bar;
		public FairyGUI.GTextField m_label;
		public const string URL = "ui://x4mpde7cxdfw2y";
		public UI_EventRewardNode()
		{
		}

		public static UI_EventRewardNode CreateInstance()
		{
			return (UI_EventRewardNode)FairyGUI.UIPackage.CreateObject("AttackUI", "EventRewardNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_background = (FairyGUI.GImage)GetChildAt(0);
			m_bar = (FairyGUI.GImage)GetChildAt(1);
			// Indices 0 to 2 follow the order of the child list, so background, bar and label must
			// stay in that order.
			m_label = (FairyGUI.GTextField)GetChildAt(2);
		}
	}
}
namespace AttackUI
{
	public class UI_EventTimeBar: FairyGUI.GProgressBar
	{
		public FairyGUI.GGraph m_bg;
		public FairyGUI.GImage m_bar;
		public const string URL = "ui://x4mpde7cwoc04l";
		public UI_EventTimeBar()
		{
		}

		public static UI_EventTimeBar CreateInstance()
		{
			return (UI_EventTimeBar)FairyGUI.UIPackage.CreateObject("AttackUI", "EventTimeBar");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// Child 0 is a graph shape rather than an image, so the cast must match the element
			// kind as well as its position.
			m_bg = (FairyGUI.GGraph)GetChildAt(0);
			m_bar = (FairyGUI.GImage)GetChildAt(1);
		}
	}
}
namespace AttackUI
{
	/// <summary>
	/// Holds eleven children: three left, middle and right sets of images, then a title text and an
	/// icon.
	/// </summary>
	public class UI_FriendBloodNode: FairyGUI.GComponent
	{
		public FairyGUI.GImage m_backLeft;
		public FairyGUI.GImage m_backMid;
		public FairyGUI.GImage m_backRight;
		public FairyGUI.GImage m_bgLeft;
		public FairyGUI.GImage m_bgMid;
		public FairyGUI.GImage m_bgRight;
		public FairyGUI.GImage m_barLeft;
		public FairyGUI.GImage m_barMid;
		public FairyGUI.GImage m_barRight;
		public FairyGUI.GTextField m_titleLabel;
		public FairyGUI.GImage m_icon;
		public const string URL = "ui://x4mpde7cer5d2u";
		public UI_FriendBloodNode()
		{
		}

		public static UI_FriendBloodNode CreateInstance()
		{
			return (UI_FriendBloodNode)FairyGUI.UIPackage.CreateObject("AttackUI", "FriendBloodNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// The sets sit at indices 0–2, 3–5 and 6–8. The title and icon follow at 9 and 10, so
			// inserting a child anywhere before them shifts every later index.
			m_backLeft = (FairyGUI.GImage)GetChildAt(0);
			m_backMid = (FairyGUI.GImage)GetChildAt(1);
			m_backRight = (FairyGUI.GImage)GetChildAt(2);
			m_bgLeft = (FairyGUI.GImage)GetChildAt(3);
			m_bgMid = (FairyGUI.GImage)GetChildAt(4);
			m_bgRight = (FairyGUI.GImage)GetChildAt(5);
			m_barLeft = (FairyGUI.GImage)GetChildAt(6);
			m_barMid = (FairyGUI.GImage)GetChildAt(7);
			m_barRight = (FairyGUI.GImage)GetChildAt(8);
			m_titleLabel = (FairyGUI.GTextField)GetChildAt(9);
			m_icon = (FairyGUI.GImage)GetChildAt(10);
		}
	}
}
namespace AttackUI
{
	public class UI_FriendTipsNode: FairyGUI.GComponent
	{
		public FairyGUI.GImage m_bgLeft;
		public FairyGUI.GImage m_bgMid;
		public FairyGUI.GImage m_bgRight;
		public FairyGUI.GTextField m_label;
		/// <summary>
		/// Typed only as GComponent, so any component kind at this slot passes the cast; its own
		/// children are reached through the GComponent API.
		/// </summary>
		public FairyGUI.GComponent m_effectNode;
		public const string URL = "ui://x4mpde7cer5d2t";
		public UI_FriendTipsNode()
		{
		}

		public static UI_FriendTipsNode CreateInstance()
		{
			return (UI_FriendTipsNode)FairyGUI.UIPackage.CreateObject("AttackUI", "FriendTipsNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_bgLeft = (FairyGUI.GImage)GetChildAt(0);
			m_bgMid = (FairyGUI.GImage)GetChildAt(1);
			m_bgRight = (FairyGUI.GImage)GetChildAt(2);
			m_label = (FairyGUI.GTextField)GetChildAt(3);
			// The effect node is the last child, so adding children after index 3 in the package
			// leaves this lookup unchanged only if they go after it.
			m_effectNode = (FairyGUI.GComponent)GetChildAt(4);
		}
	}
}
namespace AttackUI
{
	/// <summary>
	/// Uses the same three-set layout as UI_FriendBloodNode, with the icon at 9 instead of a title
	/// text.
	/// </summary>
	public class UI_FuelNode: FairyGUI.GComponent
	{
		public FairyGUI.GImage m_lightBgLeft;
		public FairyGUI.GImage m_lightBgMid;
		public FairyGUI.GImage m_lightBgRight;
		public FairyGUI.GImage m_bgLeft;
		public FairyGUI.GImage m_bgMid;
		public FairyGUI.GImage m_bgRight;
		public FairyGUI.GImage m_nodeLeft;
		public FairyGUI.GImage m_nodeMid;
		public FairyGUI.GImage m_nodeRight;
		public FairyGUI.GImage m_icon;
		public const string URL = "ui://x4mpde7cq2p11a";
		public UI_FuelNode()
		{
		}

		public static UI_FuelNode CreateInstance()
		{
			return (UI_FuelNode)FairyGUI.UIPackage.CreateObject("AttackUI", "FuelNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_lightBgLeft = (FairyGUI.GImage)GetChildAt(0);
			m_lightBgMid = (FairyGUI.GImage)GetChildAt(1);
			m_lightBgRight = (FairyGUI.GImage)GetChildAt(2);
			m_bgLeft = (FairyGUI.GImage)GetChildAt(3);
			m_bgMid = (FairyGUI.GImage)GetChildAt(4);
			m_bgRight = (FairyGUI.GImage)GetChildAt(5);
			m_nodeLeft = (FairyGUI.GImage)GetChildAt(6);
			m_nodeMid = (FairyGUI.GImage)GetChildAt(7);
			m_nodeRight = (FairyGUI.GImage)GetChildAt(8);
			// Ten children in all, indices 0 to 9; a missing tenth child makes GetChildAt fail
			// here.
			m_icon = (FairyGUI.GImage)GetChildAt(9);
		}
	}
}
namespace AttackUI
{
	public class UI_GoalAvatarNode: FairyGUI.GComponent
	{
		public FairyGUI.Controller m_Node;
		public UI_DailyPVPGoalAvatarNode m_DailyPVPNode;
		public UI_PVPGoalAvatarNode m_PVPNode;
		public const string URL = "ui://x4mpde7cuimg5b";
		public UI_GoalAvatarNode()
		{
		}

		public static UI_GoalAvatarNode CreateInstance()
		{
			return (UI_GoalAvatarNode)FairyGUI.UIPackage.CreateObject("AttackUI", "GoalAvatarNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// Controllers are indexed separately from children, so controller 0 and child 0 are
			// unrelated objects.
			m_Node = GetControllerAt(0);
			// Both children are cast to generated classes. This succeeds only if their URLs were
			// registered as package item extensions before this component was created.
			m_DailyPVPNode = (UI_DailyPVPGoalAvatarNode)GetChildAt(0);
			m_PVPNode = (UI_PVPGoalAvatarNode)GetChildAt(1);
		}
	}
}
namespace AttackUI
{
	public class UI_GoldNode: FairyGUI.GComponent
	{
		public FairyGUI.GImage m_bg;
		public FairyGUI.GImage m_icon;
		public FairyGUI.GTextField m_label;
		/// <summary>
		/// A generic component slot; whatever it contains is not cached by this class.
		/// </summary>
		public FairyGUI.GComponent m_node;
		public const string URL = "ui://x4mpde7cw3ed1i";
		public UI_GoldNode()
		{
		}

		public static UI_GoldNode CreateInstance()
		{
			return (UI_GoldNode)FairyGUI.UIPackage.CreateObject("AttackUI", "GoldNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_bg = (FairyGUI.GImage)GetChildAt(0);
			m_icon = (FairyGUI.GImage)GetChildAt(1);
			m_label = (FairyGUI.GTextField)GetChildAt(2);
			// Index 3 is cast only to GComponent, so any component subclass placed there is
			// accepted.
			m_node = (FairyGUI.GComponent)GetChildAt(3);
		}
	}
}
namespace AttackUI
{
	public class UI_HeroNode: FairyGUI.GComponent
	{
		public FairyGUI.GImage m_bg;
		public FairyGUI.GImage m_icon;
		public FairyGUI.GImage m_teamIcon;
		public const string URL = "ui://x4mpde7cw3ed1j";
		public UI_HeroNode()
		{
		}

		public static UI_HeroNode CreateInstance()
		{
			return (UI_HeroNode)FairyGUI.UIPackage.CreateObject("AttackUI", "HeroNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_bg = (FairyGUI.GImage)GetChildAt(0);
			m_icon = (FairyGUI.GImage)GetChildAt(1);
			// Three images at indices 0–2; no text or controller is read for this node.
			m_teamIcon = (FairyGUI.GImage)GetChildAt(2);
		}
	}
}
namespace AttackUI
{
	public class UI_HeroProgressBar: FairyGUI.GProgressBar
	{
		public FairyGUI.GImage m_bar;
		public const string URL = "ui://x4mpde7cexau1w";
		public UI_HeroProgressBar()
		{
		}

		public static UI_HeroProgressBar CreateInstance()
		{
			return (UI_HeroProgressBar)FairyGUI.UIPackage.CreateObject("AttackUI", "HeroProgressBar");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// The bar image is the only child read, at index 0.
			m_bar = (FairyGUI.GImage)GetChildAt(0);
		}
	}
}
namespace AttackUI
{
	/// <summary>
	/// Has the same seven-child layout as UI_ItemBoxSprite and UI_ShipBoxSprite; the three differ
	/// only in the progress bar class at index 1.
	/// </summary>
	public class UI_HeroSkillBoxSprite: FairyGUI.GComponent
	{
		public FairyGUI.GImage m_bg;
		public UI_HeroProgressBar m_progressBar;
		public FairyGUI.GImage m_progressComplete;
		public FairyGUI.GImage m_icon;
		public FairyGUI.GImage m_maskComplete;
		public FairyGUI.GImage m_maskCooldown;
		public FairyGUI.GGraph m_completeGraph;
		public const string URL = "ui://x4mpde7cexau1t";
		public UI_HeroSkillBoxSprite()
		{
		}

		public static UI_HeroSkillBoxSprite CreateInstance()
		{
			return (UI_HeroSkillBoxSprite)FairyGUI.UIPackage.CreateObject("AttackUI", "HeroSkillBoxSprite");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_bg = (FairyGUI.GImage)GetChildAt(0);
			// Index 1 must already be a UI_HeroProgressBar instance, so that class has to be
			// registered as an extension for this cast to pass.
			m_progressBar = (UI_HeroProgressBar)GetChildAt(1);
			m_progressComplete = (FairyGUI.GImage)GetChildAt(2);
			m_icon = (FairyGUI.GImage)GetChildAt(3);
			m_maskComplete = (FairyGUI.GImage)GetChildAt(4);
			m_maskCooldown = (FairyGUI.GImage)GetChildAt(5);
			// The graph at index 6 is the last child; both masks sit before it at 4 and 5.
			m_completeGraph = (FairyGUI.GGraph)GetChildAt(6);
		}
	}
}
namespace AttackUI
{
	public class UI_ItemBoxSprite: FairyGUI.GComponent
	{
		public FairyGUI.GImage m_bg;
		public UI_MonsterProgressBar m_progressBar;
		public FairyGUI.GImage m_progressComplete;
		public FairyGUI.GImage m_icon;
		public FairyGUI.GImage m_maskComplete;
		public FairyGUI.GImage m_maskCooldown;
		public FairyGUI.GGraph m_completeGraph;
		public const string URL = "ui://x4mpde7cexau1u";
		public UI_ItemBoxSprite()
		{
		}

		public static UI_ItemBoxSprite CreateInstance()
		{
			return (UI_ItemBoxSprite)FairyGUI.UIPackage.CreateObject("AttackUI", "ItemBoxSprite");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_bg = (FairyGUI.GImage)GetChildAt(0);
			// This sprite holds UI_MonsterProgressBar rather than UI_HeroProgressBar. If the bar
			// in the package is changed, this cast has to change with it.
			m_progressBar = (UI_MonsterProgressBar)GetChildAt(1);
			m_progressComplete = (FairyGUI.GImage)GetChildAt(2);
			m_icon = (FairyGUI.GImage)GetChildAt(3);
			m_maskComplete = (FairyGUI.GImage)GetChildAt(4);
			m_maskCooldown = (FairyGUI.GImage)GetChildAt(5);
			m_completeGraph = (FairyGUI.GGraph)GetChildAt(6);
		}
	}
}
namespace AttackUI
{
	public class UI_MonsterProgressBar: FairyGUI.GProgressBar
	{
		public FairyGUI.GImage m_bar;
		public const string URL = "ui://x4mpde7cexau1x";
		public UI_MonsterProgressBar()
		{
		}

		public static UI_MonsterProgressBar CreateInstance()
		{
			return (UI_MonsterProgressBar)FairyGUI.UIPackage.CreateObject("AttackUI", "MonsterProgressBar");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// Has the same single-child layout as UI_HeroProgressBar and UI_ShipProgressBar.
			m_bar = (FairyGUI.GImage)GetChildAt(0);
		}
	}
}
namespace AttackUI
{
	public class UI_PVPGoalAvatarNode: FairyGUI.GComponent
	{
		public FairyGUI.GButton m_AvatarNode;
		public FairyGUI.GTextField m_NameLabel;
		public FairyGUI.GImage m_ScoreIcon;
		public FairyGUI.GTextField m_ScoreLabel;
		public FairyGUI.GGroup m_ScoreNode;
		public const string URL = "ui://x4mpde7cuimg5d";
		public UI_PVPGoalAvatarNode()
		{
		}

		public static UI_PVPGoalAvatarNode CreateInstance()
		{
			return (UI_PVPGoalAvatarNode)FairyGUI.UIPackage.CreateObject("AttackUI", "PVPGoalAvatarNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_AvatarNode = (FairyGUI.GButton)GetChildAt(0);
			m_NameLabel = (FairyGUI.GTextField)GetChildAt(1);
			m_ScoreIcon = (FairyGUI.GImage)GetChildAt(2);
			m_ScoreLabel = (FairyGUI.GTextField)GetChildAt(3);
			// A GGroup takes its own entry in the child list, so it has an index after the
			// elements listed before it.
			m_ScoreNode = (FairyGUI.GGroup)GetChildAt(4);
		}
	}
}
namespace AttackUI
{
	public class UI_PVPRankNode: FairyGUI.GComponent
	{
		public FairyGUI.Controller m_status;
		public FairyGUI.GImage m_bg;
		public FairyGUI.GImage m_icon;
		public FairyGUI.GTextField m_time;
		public FairyGUI.GTextField m_rank;
		public const string URL = "ui://x4mpde7cfnd935";
		public UI_PVPRankNode()
		{
		}

		public static UI_PVPRankNode CreateInstance()
		{
			return (UI_PVPRankNode)FairyGUI.UIPackage.CreateObject("AttackUI", "PVPRankNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// The status controller is read by controller index, independent of the four children
			// at 0–3.
			m_status = GetControllerAt(0);
			m_bg = (FairyGUI.GImage)GetChildAt(0);
			m_icon = (FairyGUI.GImage)GetChildAt(1);
			m_time = (FairyGUI.GTextField)GetChildAt(2);
			m_rank = (FairyGUI.GTextField)GetChildAt(3);
		}
	}
}
namespace AttackUI
{
	public class UI_ProgressBar: FairyGUI.GProgressBar
	{
		public FairyGUI.GGraph m_n1;
		public FairyGUI.GImage m_bar;
		public const string URL = "ui://x4mpde7cxdfw32";
		public UI_ProgressBar()
		{
		}

		public static UI_ProgressBar CreateInstance()
		{
			return (UI_ProgressBar)FairyGUI.UIPackage.CreateObject("AttackUI", "ProgressBar");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_n1 = (FairyGUI.GGraph)GetChildAt(0);
			m_bar = (FairyGUI.GImage)GetChildAt(1);
		}
	}
}
namespace AttackUI
{
	public class UI_ScoreNode: FairyGUI.GComponent
	{
		public FairyGUI.GImage m_bg;
		public FairyGUI.GTextField m_label;
		public FairyGUI.GImage m_icon;
		public FairyGUI.GTextField m_recordLabel;
		public FairyGUI.GGraph m_effect1Graph;
		public FairyGUI.GGraph m_effect2Graph;
		public const string URL = "ui://x4mpde7cw3ed1h";
		public UI_ScoreNode()
		{
		}

		public static UI_ScoreNode CreateInstance()
		{
			return (UI_ScoreNode)FairyGUI.UIPackage.CreateObject("AttackUI", "ScoreNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_bg = (FairyGUI.GImage)GetChildAt(0);
			m_label = (FairyGUI.GTextField)GetChildAt(1);
			m_icon = (FairyGUI.GImage)GetChildAt(2);
			m_recordLabel = (FairyGUI.GTextField)GetChildAt(3);
			m_effect1Graph = (FairyGUI.GGraph)GetChildAt(4);
			m_effect2Graph = (FairyGUI.GGraph)GetChildAt(5);
		}
	}
}
namespace AttackUI
{
	public class UI_SettingButton: FairyGUI.GButton
	{
		public FairyGUI.Controller m_button;
		public FairyGUI.GGraph m_n1;
		public FairyGUI.GGraph m_n2;
		public FairyGUI.GGraph m_n3;
		public FairyGUI.GImage m_n5;
		public const string URL = "ui://x4mpde7cqcx010";
		public UI_SettingButton()
		{
		}

		public static UI_SettingButton CreateInstance()
		{
			return (UI_SettingButton)FairyGUI.UIPackage.CreateObject("AttackUI", "SettingButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// Controller 0 is read apart from the four children, which are at indices 0–3 even
			// though the field names skip a number.
			m_button = GetControllerAt(0);
			m_n1 = (FairyGUI.GGraph)GetChildAt(0);
			m_n2 = (FairyGUI.GGraph)GetChildAt(1);
			m_n3 = (FairyGUI.GGraph)GetChildAt(2);
			m_n5 = (FairyGUI.GImage)GetChildAt(3);
		}
	}
}
namespace AttackUI
{
	public class UI_ShipBoxSprite: FairyGUI.GComponent
	{
		public FairyGUI.GImage m_bg;
		public UI_ShipProgressBar m_progressBar;
		public FairyGUI.GImage m_progressComplete;
		public FairyGUI.GImage m_icon;
		public FairyGUI.GImage m_maskComplete;
		public FairyGUI.GImage m_maskCooldown;
		public FairyGUI.GGraph m_completeGraph;
		public const string URL = "ui://x4mpde7cbab14u";
		public UI_ShipBoxSprite()
		{
		}

		public static UI_ShipBoxSprite CreateInstance()
		{
			return (UI_ShipBoxSprite)FairyGUI.UIPackage.CreateObject("AttackUI", "ShipBoxSprite");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_bg = (FairyGUI.GImage)GetChildAt(0);
			// Needs UI_ShipProgressBar registered as an extension, the same way the other box
			// sprites need their bar classes.
			m_progressBar = (UI_ShipProgressBar)GetChildAt(1);
			m_progressComplete = (FairyGUI.GImage)GetChildAt(2);
			m_icon = (FairyGUI.GImage)GetChildAt(3);
			m_maskComplete = (FairyGUI.GImage)GetChildAt(4);
			m_maskCooldown = (FairyGUI.GImage)GetChildAt(5);
			m_completeGraph = (FairyGUI.GGraph)GetChildAt(6);
		}
	}
}
namespace AttackUI
{
	public class UI_ShipProgressBar: FairyGUI.GProgressBar
	{
		public FairyGUI.GImage m_bar;
		public const string URL = "ui://x4mpde7ci79c53";
		public UI_ShipProgressBar()
		{
		}

		public static UI_ShipProgressBar CreateInstance()
		{
			return (UI_ShipProgressBar)FairyGUI.UIPackage.CreateObject("AttackUI", "ShipProgressBar");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_bar = (FairyGUI.GImage)GetChildAt(0);
		}
	}
}
namespace AttackUI
{
	public class UI_WaveNode: FairyGUI.GComponent
	{
		public FairyGUI.GImage m_bg;
		public FairyGUI.GTextField m_textLabel;
		public UI_EventTimeBar m_timeBar;
		public FairyGUI.GImage m_timeOpen;
		public FairyGUI.GTextField m_titleLabel;
		public FairyGUI.GTextField m_timeLabel;
		public const string URL = "ui://x4mpde7cvuo05n";
		public UI_WaveNode()
		{
		}

		public static UI_WaveNode CreateInstance()
		{
			return (UI_WaveNode)FairyGUI.UIPackage.CreateObject("AttackUI", "WaveNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_bg = (FairyGUI.GImage)GetChildAt(0);
			m_textLabel = (FairyGUI.GTextField)GetChildAt(1);
			// The nested time bar must be created as UI_EventTimeBar, which depends on that
			// class's URL being registered.
			m_timeBar = (UI_EventTimeBar)GetChildAt(2);
			m_timeOpen = (FairyGUI.GImage)GetChildAt(3);
			m_titleLabel = (FairyGUI.GTextField)GetChildAt(4);
			// Six children at indices 0–5; the two text fields after the time bar are read last.
			m_timeLabel = (FairyGUI.GTextField)GetChildAt(5);
		}
	}
}
