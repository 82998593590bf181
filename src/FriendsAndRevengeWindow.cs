/*
 * Shows a popup with one of two user lists, friends or revenge, chosen by `_type` and switched
 * with two tabs. `ReloadData` compares NTP time with the data handler's refresh time for the
 * active list. When that time has been reached it asks the web for a new list; otherwise it
 * rebuilds from the cached copy. The handlers registered in `OnInit` rebuild `_list` when a reload
 * notification arrives for the active tab. `_list` feeds a virtual list whose items get the
 * current type and are marked selected when their user id equals `_selectedUserId`. An item
 * selection notification is tagged with the type, closes the window and is forwarded as a finish
 * notification.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using DG.Tweening;
using QuavoLin;
using QuavoLin.NotificationCenter;

public class FriendsAndRevengeWindow : PopupWindow
{
	/// <summary>
	/// Type keys for `_type`. Any value other than `FriendsType` is handled as the revenge list,
	/// both in `ReloadData` and in the reload handlers.
	/// </summary>
	public static string FriendsType = "friends";
	public static string RevengeType = "revenge";

	private Desc_SpaceShipBattle.UI_FriendsAndRevengeMainNode _mainNode;
	private string _type;

	private List<object> _list;
	private int _selectedUserId;

	public FriendsAndRevengeWindow(string type, int userId)
	{
		_type = type;
		_selectedUserId = userId;

		HadGaussianBlur = true;
		HadTopUI = false;
		PackageName = "Desc_SpaceShipBattle";
		ResourceName = "FriendsAndRevengeMainNode";
	}

	protected override void OnInit()
	{
		base.OnInit();

		// The cast relies on the `PackageName` and `ResourceName` set in the constructor.
		_mainNode = base.contentPane as Desc_SpaceShipBattle.UI_FriendsAndRevengeMainNode;

		_mainNode.m_node.m_closeButton.onClick.Add(CloseBtnEvent);

		// 攻炮列表
		_mainNode.m_node.m_listNode.itemRenderer = RenderListItem;
		// The list is virtual, so `RenderListItem` runs for each shown index, and every `numItems`
		// assignment below redraws it.
		_mainNode.m_node.m_listNode.SetVirtual();

		// 好友 / 復仇
		_mainNode.m_node.m_tabNode.m_tabButton1.onClick.Add(FriendsEvent);
		_mainNode.m_node.m_tabNode.m_tabButton2.onClick.Add(RevengeEvent);

		// The tab state is set before loading so the highlighted tab matches the initial `_type`.
		ReloadTabButtonStatus();
		ReloadData();

		_mainNode.m_node.m_addFriendsButton.onClick.Add(AddFriendsEvent);

		// Each reload handler checks the active tab, so a reply for the tab the user has left does
		// not replace `_list`.
		NotificationCenter.Default.Register("FriendsListReloadNotification", this, (NotificationMessage msg) => {
			if(_type.Equals(FriendsType))
				ReloadFriendsList();
		});

		NotificationCenter.Default.Register("RevengeListReloadNotification", this, (NotificationMessage msg) => {
			if(!_type.Equals(FriendsType))
				ReloadRevengeList();
		});

		NotificationCenter.Default.Register("SurpriseAttackSelectNotification", this, SurpriseAttackSelect);
	}

	/// <summary>
	/// Adds `selectType` only when the item has not already supplied one. The window then closes
	/// before the finish notification is posted.
	/// </summary>
	private void SurpriseAttackSelect(NotificationMessage msg)
	{
		Dictionary<string, object> dict = msg.UserInfo.toDictionary();
		// 回傳攻炮類型
		if(!dict.ContainsKey("selectType"))
			dict.Add("selectType", _type);
		CloseBtnEvent();
		NotificationCenter.Default.Post("SurpriseAttackSelectFinishNotification", null, dict, false);
	}

	protected override void OnShown()
	{
		base.OnShown();

		// Starts from zero scale and a transparent background. The node overshoots to 1.05 and
		// settles at 1 (0.1s each), while the background fades to `BackgroundAlpha` in 0.1s.
		_mainNode.m_node.scale = new Vector2(0f, 0f);
		BackgroundNode.m_background.alpha = 0f;

		var seq = DOTween.Sequence();
		// Targeting the window lets these tweens be found or killed by the window object.
		seq.SetTarget(this);

		Tween scaleTween = _mainNode.m_node.TweenScale(new Vector2(1.05f, 1.05f), 0.1f).SetEase(Ease.InOutSine);
		seq.Append(scaleTween);
		scaleTween = _mainNode.m_node.TweenScale(new Vector2(1f, 1f), 0.1f).SetEase(Ease.InOutSine);
		seq.Append(scaleTween);

		seq.Play();
		BackgroundNode.m_background.TweenFade(BackgroundAlpha, 0.1f).SetEase(Ease.InOutSine).Play();
	}

	private void ReloadData()
	{
		if(_type.Equals(FriendsType))
		{
			// Once the stored time is reached the list is fetched from the web, and the reload
			// notification handler fills it in. Before that time the cached list is shown at once.
			if(NTPManger.Instance.time >= SpaceShipDataHandler.Instance.GetFriendsListTime)
			{
				SpaceShipDataHandler.Instance.WebGetFriendsList(true);
			}
			else
			{
				ReloadFriendsList();
			}
		}
		else
		{
			if(NTPManger.Instance.time >= SpaceShipDataHandler.Instance.GetRevengeListTime)
			{
				SpaceShipDataHandler.Instance.WebGetRevengeList(true);
			}
			else
			{
				ReloadRevengeList();
			}
		}
	}

	private void ReloadTabButtonStatus()
	{
		// The selected tab is moved just above the background and the other just below it, so only
		// the selected one draws over the background.
		int backgroundIndex = _mainNode.m_node.m_tabNode.GetChildIndex(_mainNode.m_node.m_tabNode.m_background);
		if(_type.Equals(FriendsType))
		{
			_mainNode.m_node.m_tabNode.m_tabButton1.m_selected.selectedPage = "YES";
			_mainNode.m_node.m_tabNode.m_tabButton2.m_selected.selectedPage = "NO";

			_mainNode.m_node.m_tabNode.SetChildIndex(_mainNode.m_node.m_tabNode.m_tabButton1, backgroundIndex + 1);
			_mainNode.m_node.m_tabNode.SetChildIndex(_mainNode.m_node.m_tabNode.m_tabButton2, backgroundIndex - 1);
		}
		else
		{
			_mainNode.m_node.m_tabNode.m_tabButton1.m_selected.selectedPage = "NO";
			_mainNode.m_node.m_tabNode.m_tabButton2.m_selected.selectedPage = "YES";

			_mainNode.m_node.m_tabNode.SetChildIndex(_mainNode.m_node.m_tabNode.m_tabButton1, backgroundIndex - 1);
			_mainNode.m_node.m_tabNode.SetChildIndex(_mainNode.m_node.m_tabNode.m_tabButton2, backgroundIndex + 1);
		}
	}

	private void FriendsEvent()
	{
		_type = FriendsType;
		ReloadTabButtonStatus();

		ReloadData();
	}

	private void RevengeEvent()
	{
		_type = RevengeType;
		ReloadTabButtonStatus();

		ReloadData();
	}

	private void ReloadFriendsList()
	{
		// Works on a copy of the handler's list. An empty list switches `m_hadFriends` to its "NO"
		// page.
		_list = SpaceShipDataHandler.Instance.FriendsList.copy();

		_mainNode.m_node.m_listNode.numItems = _list.Count;
		_mainNode.m_node.m_hadFriends.selectedPage = _list.Count == 0 ? "NO" : "YES";
	}

	private void ReloadRevengeList()
	{
		// If there is an opponent, it is moved to the front, or its copied data tagged with
		// "attack" is inserted at the front. Example: list [A(5), B(7)] with opponent 7 gives [B,
		// A], and opponent 9 gives [opponent, A, B]. Only the inserted copy carries "attack".
		_list = SpaceShipDataHandler.Instance.RevengeList.copy();

		// 被打的量剛好是自己，那就添加進去
		if(BattleDataHandler.Instance.opponentData != null)
		{
			Dictionary<string, object> dict = BattleDataHandler.Instance.opponentData.copy();
			dict.Add("attack", true);
			int selectedId = dict.intValue("userId");

			bool hadSelectedInList = false;
			int selectedIndex = -1;
			for(int i=0; i<_list.Count; i++)
			{
				Dictionary<string, object> tmp = _list.dictionaryValue(i);
				int tmpUserId = tmp.intValue("userId");
				if(tmpUserId == selectedId)
				{
					hadSelectedInList = true;
					selectedIndex = i;
					break;
				}
			}

			if(hadSelectedInList)
			{
				Dictionary<string, object> tmp = _list.dictionaryValue(selectedIndex).copy();
				_list.RemoveAt(selectedIndex);
				_list.Insert(0, tmp);
			}
			else
			{
				_list.Insert(0, dict);
			}
		}

		_mainNode.m_node.m_listNode.numItems = _list.Count;
		// The revenge tab always uses the "YES" page, even when `_list` is empty.
		_mainNode.m_node.m_hadFriends.selectedPage = "YES";
	}

	private void RenderListItem(int index, GObject obj)
	{
		Desc_SpaceShipBattle.ShipAttackItemNode item = obj as Desc_SpaceShipBattle.ShipAttackItemNode;
		Dictionary<string, object> dict = _list[index].toDictionary();
		int userId = dict.intValue("userId");

		item.ReloadData(dict);
		// Each recycled item is told which list it belongs to, because the same node serves both
		// tabs.
		item._type = _type;
		item.Selected = userId == _selectedUserId;
	}

	private void AddFriendsEvent()
	{
		FriendWindow wnd = new FriendWindow(FriendWindow.FriendWindowTabFriend, FriendWindow.FriendWindowFriendTabAdd);
		PopupDataHandler.Instance.ShowWindow(wnd);
	}

	/// <summary>
	/// Scans only the list's current child objects and returns the first that is not selected. It
	/// returns null when every child is selected or there are none.
	/// </summary>
	public Desc_SpaceShipBattle.ShipAttackItemNode GetAttackItenNode()
	{
		int len = _mainNode.m_node.m_listNode.numChildren;
		for(int i=0; i<len; i++)
		{
			Desc_SpaceShipBattle.ShipAttackItemNode item = _mainNode.m_node.m_listNode.GetChildAt(i) as Desc_SpaceShipBattle.ShipAttackItemNode;
			if(item.Selected == false)
			{
				return item;
			}
		}

		return null;
	}
}
