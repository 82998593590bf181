/*
 * Registers the rank package's component types with FairyGUI's UIObjectFactory. When a package
 * item with one of these URLs is created, the factory then instantiates the matching wrapper class
 * instead of a plain component. BindAll must run before any rank UI is built. The casts in each
 * CreateInstance depend on it, and so do the parent casts in ConstructFromXML, such as
 * UI_FriendRankMySelfCellNode casting its children to UI_RankBackground4 and UI_RankAvatarNode.
 */
using FairyGUI;

namespace Desc_Rank
{
	public class Desc_RankBinder
	{
		/// <summary>
		/// Holds no state; all the work is in the static BindAll.
		/// </summary>
		public Desc_RankBinder()
		{
		}

		/// <summary>
		/// Each call maps one package item URL to one type. All URLs here differ, so the calls are
		/// independent of one another and their order does not matter.
		/// </summary>
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(UI_FriendRankMainCellNode.URL, typeof(UI_FriendRankMainCellNode));
			UIObjectFactory.SetPackageItemExtension(UI_FriendScorllUpNode.URL, typeof(UI_FriendScorllUpNode));
			UIObjectFactory.SetPackageItemExtension(UI_FriendMainListNode.URL, typeof(UI_FriendMainListNode));
			// Some items are registered by a literal URL rather than a URL constant. Each string
			// must equal the item's URL in the package, or that item is created without this
			// wrapper and casts to it fail.
			UIObjectFactory.SetPackageItemExtension("ui://eoglv0npbywl1a", typeof(UI_RankWebNode));
			UIObjectFactory.SetPackageItemExtension("ui://eoglv0npbywl1b", typeof(UI_RankFriendTeamMainNode));
			UIObjectFactory.SetPackageItemExtension(UI_FriendRankMyTeamCellNode.URL, typeof(UI_FriendRankMyTeamCellNode));
			UIObjectFactory.SetPackageItemExtension(UI_DayReportTitleNode.URL, typeof(UI_DayReportTitleNode));
			UIObjectFactory.SetPackageItemExtension("ui://eoglv0npdln0j", typeof(UI_RankDayReportMainNode));
			UIObjectFactory.SetPackageItemExtension("ui://eoglv0npdln0o", typeof(UI_SeeMoreButton));
			UIObjectFactory.SetPackageItemExtension(UI_DayReportCellNode.URL, typeof(UI_DayReportCellNode));
			// This literal URL is bound to RankDayReportCellNode, a different type from
			// UI_DayReportCellNode, which is registered just above.
			UIObjectFactory.SetPackageItemExtension("ui://eoglv0npdln0q", typeof(RankDayReportCellNode));
			UIObjectFactory.SetPackageItemExtension("ui://eoglv0npdln0r", typeof(UI_RankDayReportNode));
			UIObjectFactory.SetPackageItemExtension(UI_FriendRankMySelfCellNode.URL, typeof(UI_FriendRankMySelfCellNode));
			UIObjectFactory.SetPackageItemExtension(UI_RankAvatarNode.URL, typeof(UI_RankAvatarNode));
			UIObjectFactory.SetPackageItemExtension("ui://eoglv0npfj33t", typeof(UI_RankFriendMainNode));
			UIObjectFactory.SetPackageItemExtension(UI_FriendRankTeamCellNode.URL, typeof(UI_FriendRankTeamCellNode));
			UIObjectFactory.SetPackageItemExtension("ui://eoglv0npk7ih1e", typeof(UI_TopFriendLineNode));
			UIObjectFactory.SetPackageItemExtension(UI_NoOneNode.URL, typeof(UI_NoOneNode));
			UIObjectFactory.SetPackageItemExtension("ui://eoglv0npuj1j0", typeof(UI_RankMainNode));
			UIObjectFactory.SetPackageItemExtension("ui://eoglv0npuj1j6", typeof(UI_RankTabButton));
			UIObjectFactory.SetPackageItemExtension("ui://eoglv0npuj1j8", typeof(UI_RankSubtitleNode));
			UIObjectFactory.SetPackageItemExtension(UI_RankBackground.URL, typeof(UI_RankBackground));
			UIObjectFactory.SetPackageItemExtension(UI_RankBackground4.URL, typeof(UI_RankBackground4));
			UIObjectFactory.SetPackageItemExtension("ui://eoglv0npuj1je", typeof(UI_RankCupNode));
			UIObjectFactory.SetPackageItemExtension("ui://eoglv0npuj1jf", typeof(RankCellNode));
			UIObjectFactory.SetPackageItemExtension("ui://eoglv0npuj1jg", typeof(UI_RankListNode));
			UIObjectFactory.SetPackageItemExtension("ui://eoglv0npuj1jh", typeof(RankMyCellNode));
			UIObjectFactory.SetPackageItemExtension("ui://eoglv0npuj1ji", typeof(UI_RankMyIconNode));
			UIObjectFactory.SetPackageItemExtension(UI_FriendTeamRankListNode.URL, typeof(UI_FriendTeamRankListNode));
		}
	}
}
