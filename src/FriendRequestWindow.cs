/*
 * Shows incoming friend requests newest first, above a benefit panel that an arrow button
 * collapses and expands. OnInit copies the handler's request data and adds one to a popup counter
 * in user defaults. It then fills the list, marks friend messages as viewed and rebuilds the list
 * on RequestDataReloadNotification. Each rebuild sorts the _requestDatas value taken in OnInit.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using FairyGUI;
using Desc_FriendRequest;
using DG.Tweening;
using UnityEngine;

internal class FriendRequestUISource : IUISource
{
	private bool _loaded;

	public FriendRequestUISource()
	{

	}

	public string fileName
	{
		get;
		set;
	}

	public bool loaded
	{
		get
		{
			return _loaded;
		}
	}

	public void Load(UILoadCallback callback)
	{
		CacheManager.AddPackage ("Resource_FriendRequest", null);
		CacheManager.AddPackage ("Desc_FriendRequest", null);
		_loaded = true;
		callback ();
	}

	public void RemovePackage ()
	{
		CacheManager.RemovePackage ("Resource_FriendRequest");
		CacheManager.RemovePackage ("Desc_FriendRequest");
	}
}

public class FriendRequestWindow : PopupWindow
{
	/// <summary>
	/// User-defaults key for a counter that goes up by one each time this window initialises.
	/// </summary>
	public static string PopupCountKey = "PopupCount";
	private UI_FriendRequestPopupNode _mainView;
	private UI_FriendRequestMainNode _node;

	private FriendRequestUISource _uiSource;

	private float _boxHeight;

	private Dictionary<string, FriendData> _requestDatas;

	public FriendRequestWindow() : base()
	{
		_uiSource = new FriendRequestUISource();
		AddUISource(_uiSource);
		HadGaussianBlur = true;
		HadTopUI = false;

		this.PackageName = "Desc_FriendRequest";
		this.ResourceName = "FriendRequestPopupNode";
	}

	public override void Dispose ()
	{
		_uiSource.RemovePackage ();
		base.Dispose ();
	}

	protected override void OnInit ()
	{
		base.OnInit ();

		_mainView = this.contentPane as UI_FriendRequestPopupNode;
		_node = _mainView.m_node;

		var scrollNode = _node.m_scrollNode;
		var arrowButton = scrollNode.GetChild ("arrow") as UI_ArrowButton;
		arrowButton.onClick.Add (ArrowBtnEvent);
		
		var boxGraph = scrollNode.GetChild("box").asGraph;
		// The box's full height, captured once; the arrow toggle animates the box between 0 and
		// this value.
		_boxHeight = boxGraph.height;


		_requestDatas = DictionaryConvert.copy(DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.RequestDatas);

		int LoginCount = Common.IntegerFromUserDefaults(PopupCountKey);
		Common.SetIntegerToUserDefaults(LoginCount + 1, PopupCountKey);

		Reload ();

		DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.ViewMessage ("friendMessage");

		QuavoLin.NotificationCenter.NotificationCenter.Default.Register("RequestDataReloadNotification", this, delegate(QuavoLin.NotificationCenter.NotificationMessage msg) {
			this.Reload();
		});
	}

	private void Reload()
	{
		ReloadRequestList ();

	}

	public void ReloadRequestList()
	{
		var scrollNode = _node.m_scrollNode;
		var cell = scrollNode.GetChild("listNode") as UI_FriendRequestList;
		var list = cell.m_list;
		// Existing cells go back to the pool before new ones are added, so repeated reloads do not
		// stack rows.
		list.RemoveChildrenToPool ();

		// Newest requests first, ordered by TimeStamp descending.
		var sortedDic = from x in _requestDatas orderby x.Value.TimeStamp descending select x;
		foreach (KeyValuePair<string, FriendData> item in sortedDic) {
			var paramsGroupNode = list.AddItemFromPool() as FriendRequestCellNode;
			paramsGroupNode.FriendData = item.Value;
		}

		// Fits the list to exactly as many rows as there are requests.
		list.ResizeToFit (_requestDatas.Count);
	}

	/// <summary>
	/// Ignores clicks during an animation by acting only when the height is 0 or exactly
	/// _boxHeight. A full box shrinks to 0 over 0.1 seconds and then flips the arrow vertically. A
	/// collapsed box grows back and unflips it, with the benefit node scaling along.
	/// </summary>
	private void ArrowBtnEvent()
	{
		var scrollNode = _node.m_scrollNode;
		var boxGraph = scrollNode.GetChild ("box").asGraph;
		if (boxGraph.height != 0 && boxGraph.height != _boxHeight) {
			return;
		}

		var arrowButton = scrollNode.GetChild ("arrow") as UI_ArrowButton;
		var benefitNode = scrollNode.GetChild ("benefitNode") as UI_FriendRequestBenefitNode;

		if (boxGraph.height > 0) {
			benefitNode.TweenScaleY(0f, 0.1f);
			boxGraph.TweenResize(new Vector2(boxGraph.width, 0), 0.1f).OnComplete(()=>{
				arrowButton.m_arrow.flip = FlipType.Vertical;
			});
		} else {
			benefitNode.TweenScaleY(1f, 0.1f);
			boxGraph.TweenResize(new Vector2(boxGraph.width, _boxHeight), 0.1f).OnComplete(()=>{
				arrowButton.m_arrow.flip = FlipType.None;
			});
		}
	}
}
