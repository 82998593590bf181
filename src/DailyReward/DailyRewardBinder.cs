/*
 * Registers the DailyReward package's generated classes with FairyGUI's object factory and defines
 * those classes. When built from package data, each class stores its children and controllers in
 * public fields. BindAll maps each URL constant to its type, so that UIPackage.CreateObject, and
 * children created while a parent is built, come out as these classes instead of plain components.
 * It has to run before any of them is created. UI_DailyRewardNode casts children to UI_FinalReward
 * and UI_RewardButton, and UI_DayReward casts to UI_WaitRewrd and UI_Rewarded; those casts throw
 * when the mappings are missing.
 */
namespace DailyReward
{
	public class DailyRewardBinder
	{
		/// <summary>
		/// Registers all six classes. An object created before this call keeps whatever type the
		/// factory produced at that time.
		/// </summary>
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_FinalReward.URL, typeof(UI_FinalReward));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_DayReward.URL, typeof(UI_DayReward));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_RewardButton.URL, typeof(UI_RewardButton));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_WaitRewrd.URL, typeof(UI_WaitRewrd));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_Rewarded.URL, typeof(UI_Rewarded));
			// The root node is registered last, but registration order does not matter as long as
			// every call finishes before any creation.
			FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_DailyRewardNode.URL, typeof(UI_DailyRewardNode));
		}
	}
}
namespace DailyReward
{
	public class UI_DailyRewardNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage m_daliyBackground;
		public FairyGUI.GImage m_centerBackground;
		public FairyGUI.GComponent m_topBoard;
		public FairyGUI.GTextField m_dailyTitle;
		public FairyGUI.GList m_dayRewardList;
		public UI_FinalReward m_finalReward;
		public FairyGUI.GTextField m_greetTitle;
		public UI_RewardButton m_dailyButton;
		public const string URL = "ui://dox6gur9p4jml";
		/// <summary>
		/// Parameterless so the factory can create this registered type; the fields stay null until
		/// ConstructFromXML assigns them.
		/// </summary>
		public UI_DailyRewardNode()
		{
		}
		public static UI_DailyRewardNode CreateInstance()
		{
			return (UI_DailyRewardNode)FairyGUI.UIPackage.CreateObject("DailyReward", "DailyRewardNode");
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			// The base must build the children before they are looked up by index below.
			base.ConstructFromXML(xml);
			m_daliyBackground = (FairyGUI.GImage)GetChildAt(0);
			m_centerBackground = (FairyGUI.GImage)GetChildAt(1);
			m_topBoard = (FairyGUI.GComponent)GetChildAt(2);
			m_dailyTitle = (FairyGUI.GTextField)GetChildAt(3);
			// Only the list itself at index 4 is stored; its items are not cached by this class.
			m_dayRewardList = (FairyGUI.GList)GetChildAt(4);
			// Children 5 and 7 are generated classes, so building this node depends on BindAll
			// having registered UI_FinalReward and UI_RewardButton.
			m_finalReward = (UI_FinalReward)GetChildAt(5);
			m_greetTitle = (FairyGUI.GTextField)GetChildAt(6);
			m_dailyButton = (UI_RewardButton)GetChildAt(7);
		}
	}
}
namespace DailyReward
{
	public class UI_DayReward: FairyGUI.GComponent
	{
		public FairyGUI.Controller m_rewardType;
		public FairyGUI.Controller m_status;
		public FairyGUI.GLoader m_heroImage;
		public FairyGUI.GLoader m_energyImage;
		public FairyGUI.GLoader m_goldBuffImage;
		public FairyGUI.GImage m_timeTitleBackground;
		public FairyGUI.GImage m_timeCoin;
		public FairyGUI.GLoader m_dashImage;
		public FairyGUI.GImage m_heroLevelImage;
		public FairyGUI.GLoader m_packImage;
		public FairyGUI.GTextField m_dayText;
		public FairyGUI.GTextField m_buffTime;
		public FairyGUI.GTextField m_rewardCount;
		public UI_WaitRewrd m_waitRewardBorder;
		public UI_Rewarded m_rewardMask;
		public const string URL = "ui://dox6gur9jrr6d";
		public UI_DayReward()
		{
		}
		public static UI_DayReward CreateInstance()
		{
			return (UI_DayReward)FairyGUI.UIPackage.CreateObject("DailyReward", "DayReward");
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// Two controllers, read as index 0 and 1, separate from the thirteen children at
			// indices 0–12.
			m_rewardType = GetControllerAt(0);
			m_status = GetControllerAt(1);
			m_heroImage = (FairyGUI.GLoader)GetChildAt(0);
			m_energyImage = (FairyGUI.GLoader)GetChildAt(1);
			m_goldBuffImage = (FairyGUI.GLoader)GetChildAt(2);
			m_timeTitleBackground = (FairyGUI.GImage)GetChildAt(3);
			m_timeCoin = (FairyGUI.GImage)GetChildAt(4);
			m_dashImage = (FairyGUI.GLoader)GetChildAt(5);
			m_heroLevelImage = (FairyGUI.GImage)GetChildAt(6);
			m_packImage = (FairyGUI.GLoader)GetChildAt(7);
			m_dayText = (FairyGUI.GTextField)GetChildAt(8);
			m_buffTime = (FairyGUI.GTextField)GetChildAt(9);
			m_rewardCount = (FairyGUI.GTextField)GetChildAt(10);
			// The last two children are generated classes, so these casts need UI_WaitRewrd and
			// UI_Rewarded registered first.
			m_waitRewardBorder = (UI_WaitRewrd)GetChildAt(11);
			m_rewardMask = (UI_Rewarded)GetChildAt(12);
		}
	}
}
namespace DailyReward
{
	public class UI_FinalReward: FairyGUI.GComponent
	{
		public FairyGUI.Controller m_status;
		public FairyGUI.GLoader m_heroImage;
		public FairyGUI.GLoader m_heroLevelImage;
		public FairyGUI.GTextField m_finalRewardTitle;
		public FairyGUI.GTextField m_dayTitle;
		public FairyGUI.GImage m_mashBackground;
		public FairyGUI.GImage m_maskIcon;
		public FairyGUI.GImage m_waitBorder;
		public const string URL = "ui://dox6gur9jrr6c";
		public UI_FinalReward()
		{
		}
		public static UI_FinalReward CreateInstance()
		{
			return (UI_FinalReward)FairyGUI.UIPackage.CreateObject("DailyReward", "FinalReward");
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// The single controller is read at index 0 before the seven children at indices 0–6.
			m_status = GetControllerAt(0);
			m_heroImage = (FairyGUI.GLoader)GetChildAt(0);
			m_heroLevelImage = (FairyGUI.GLoader)GetChildAt(1);
			m_finalRewardTitle = (FairyGUI.GTextField)GetChildAt(2);
			m_dayTitle = (FairyGUI.GTextField)GetChildAt(3);
			m_mashBackground = (FairyGUI.GImage)GetChildAt(4);
			m_maskIcon = (FairyGUI.GImage)GetChildAt(5);
			m_waitBorder = (FairyGUI.GImage)GetChildAt(6);
		}
	}
}
namespace DailyReward
{
	public class UI_RewardButton: FairyGUI.GButton
	{
		public FairyGUI.Controller m_button;
		public FairyGUI.GImage m_buttonBackground;
		public FairyGUI.GTextField m_title;
		public const string URL = "ui://dox6gur9jrr6g";
		public UI_RewardButton()
		{
		}
		public static UI_RewardButton CreateInstance()
		{
			return (UI_RewardButton)FairyGUI.UIPackage.CreateObject("DailyReward", "RewardButton");
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// Controller 0 is read apart from the two children, the background image and the title
			// text.
			m_button = GetControllerAt(0);
			m_buttonBackground = (FairyGUI.GImage)GetChildAt(0);
			m_title = (FairyGUI.GTextField)GetChildAt(1);
		}
	}
}
namespace DailyReward
{
	public class UI_Rewarded: FairyGUI.GComponent
	{
		public FairyGUI.GImage m_maskBackground;
		public FairyGUI.GImage m_maskHook;
		public const string URL = "ui://dox6gur9n0574";
		public UI_Rewarded()
		{
		}
		public static UI_Rewarded CreateInstance()
		{
			return (UI_Rewarded)FairyGUI.UIPackage.CreateObject("DailyReward", "Rewarded");
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_maskBackground = (FairyGUI.GImage)GetChildAt(0);
			// Two images at indices 0 and 1; swapping their order in the package swaps what these
			// fields refer to.
			m_maskHook = (FairyGUI.GImage)GetChildAt(1);
		}
	}
}
namespace DailyReward
{
	public class UI_WaitRewrd: FairyGUI.GComponent
	{
		public FairyGUI.GImage m_waitBorder;
		public const string URL = "ui://dox6gur9jrr6k";
		public UI_WaitRewrd()
		{
		}
		public static UI_WaitRewrd CreateInstance()
		{
			return (UI_WaitRewrd)FairyGUI.UIPackage.CreateObject("DailyReward", "WaitRewrd");
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// The border image is the only child read, at index 0.
			m_waitBorder = (FairyGUI.GImage)GetChildAt(0);
		}
	}
}
