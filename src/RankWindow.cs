/*
 * Popup showing the full ranking list with a countdown. OnInit binds the virtual list, starts a
 * repeating one-second timer, listens for "RankListReloadData" and requests all ranks. When the
 * notification arrives, ReloadView pulls the list, the end time and the user's own entry, and
 * enables the countdown. Dispose removes the timer and the packages.
 */
using UnityEngine;
using System.Collections.Generic;
using QuavoLin;
using FairyGUI;
using DG.Tweening;
using QuavoLin.NotificationCenter;

public class RankWindow : PopupWindow
{
	private RankUISource _uiSource;

	private Desc_Rank.UI_RankMainNode _mainNode;

	/// <summary>
	/// Keeps UpdateTime idle until the first ReloadView has supplied an end time.
	/// </summary>
	private bool _updateNow;

	/// <summary>
	/// End timestamp taken from FinalTime and compared against NTPManger time.
	/// </summary>
	private int _remainingTime;

	private RankData[] _rankList;

	public RankWindow ()
	{
		_uiSource = new RankUISource ();
		AddUISource (_uiSource);
		HadTopUI = false;
		PackageName = "Desc_Rank";
		ResourceName = "RankMainNode";
	}

	public Desc_Rank.UI_RankMainNode MainNode {
		get { return _mainNode; }
	}

	public override void Dispose ()
	{
		Timers.inst.Remove (UpdateTime);
		_uiSource.RemovePackage ();
		base.Dispose ();
	}

	protected override void OnInit ()
	{
		base.OnInit ();
		_mainNode = contentPane as Desc_Rank.UI_RankMainNode;
		_mainNode.m_tipsLabel.visible = true;
		_mainNode.m_subtitleNode.m_status.selectedPage = "normal";
		_mainNode.m_subtitleNode.m_timeLabel.text = "00:00:00";
		_mainNode.m_subtitleNode.m_timeLabel1.text = "00:00:00";
		_mainNode.m_listNode.m_list.itemRenderer = RenderListItem;
		// A virtual list creates items only for visible rows and calls RenderListItem for each
		// index it shows.
		_mainNode.m_listNode.m_list.SetVirtual();
		
		// Interval of 1 s; a repeat count of -1 keeps the timer running until Dispose removes it.
		Timers.inst.Add(1f, -1, UpdateTime);

		_updateNow = false;
		NotificationCenter.Default.Register ("RankListReloadData", this, (message) => {
			ReloadView ();
		});
		DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.GetAllRank (); 
	}

	private void PullUpRelease()
	{
		DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.GetAllRank (); 
	}

	private void RenderListItem(int index, GObject item)
	{
		Desc_Rank.RankCellNode node = item as Desc_Rank.RankCellNode;
		// Indexes stay below numItems, which ReloadView sets to _rankList.Length.
		node.RankData = _rankList [index];
	}

	private void ReloadView()
	{
		_updateNow = true;
		_rankList = DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.GetRankList ();
		// An empty list shows the tips label and hides the list node; a non-empty one does the
		// opposite.
		_mainNode.m_tipsLabel.visible = _rankList.Length <= 0;
		_mainNode.m_listNode.visible = !_mainNode.m_tipsLabel.visible;
		_remainingTime = DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.FinalTime;
		_mainNode.m_subtitleNode.m_status.selectedPage = "normal";
		_mainNode.m_listNode.m_list.numItems = _rankList.Length;
		// Refreshes the labels now instead of waiting up to a second for the next tick.
		UpdateTime (null);

		Desc_Rank.RankMyCellNode node = _mainNode.m_myCellNode as Desc_Rank.RankMyCellNode;
		node.RankData = DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.UserRankData;
	}

	private void UpdateTime(object param = null)
	{
		if (!_updateNow) {
			return;
		}
		// FinalTime 1000 at time 990 gives 10, shown in HMS form; a gap of 90000 uses DHM; a gap
		// of -2 or less triggers a refresh.
		int tempTime = _remainingTime - NTPManger.Instance.time;
		string value = string.Empty;
		if (tempTime <= -2) {
			value = "00:00:00";
			// Until ReloadView installs a new FinalTime, each later tick lands here again and
			// repeats the request.
			DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.ClearCacheTime ();
			DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.GetAllRank ();
		}
		else if (tempTime < 86400) {
			value = Common.RemainingTimeHMS (tempTime, 3);
		}
		else {
			value = Common.RemainingTimeDHM (tempTime, 3);
		}
		_mainNode.m_subtitleNode.m_timeLabel.text = value;
		_mainNode.m_subtitleNode.m_timeLabel1.text = value;
	}
}
