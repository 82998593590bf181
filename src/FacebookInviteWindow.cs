/*
 * Shows a popup listing the player's Facebook friends not yet marked Invited, lets the player
 * filter them by name prefix and select rows, and sends app invites to the selected ones. OnInit
 * wires the controls, fetches the friend data once into _friendDataArray, fills the list and turns
 * select-all on. Every refresh goes through _showFriendList: setting numItems makes the list call
 * RenderListItem, which binds each row to the entry at its index. The window closes when an
 * AppRequestResult notification carries user info.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Desc_FacebookInvite;
using Desc_Common;
using UnityEngine;
using QuavoLin.NotificationCenter;
using Facebook.Unity;

/// <summary>
/// Loads synchronously: Load adds both packages, marks itself loaded and calls back at once, and
/// RemovePackage takes both packages out again.
/// </summary>
class FacebookInviteUISource : IUISource
{
	bool _loaded;
	public FacebookInviteUISource()
	{
	}

	public string fileName { get; set;}

	public bool loaded
	{
		get
		{
			return _loaded;
		}
	}

	public void Load(UILoadCallback callback)
	{
		CacheManager.AddPackage("Desc_FacebookInvite", null);
		CacheManager.AddPackage("Resource_FacebookInvite", null);
		_loaded = true;
		callback();
	}

	public void RemovePackage()
	{
		CacheManager.RemovePackage("Desc_FacebookInvite");
		CacheManager.RemovePackage("Resource_FacebookInvite");
	}
}


public class FacebookInviteWindow : PopupWindow
{
	FacebookInviteUISource _uiSource;
	UI_FacebookSendInvitation _mainNode;
	UI_FacebookFriendShow _facebookFriendShow;
	UI_CloseButton _clearButton;
	UI_SelectAllButton _selectAllButton;
	UI_SendButton _sendButton;
	GTextField _selectedNumText;
	GTextInput _nameTextInput;

	GList _friendList;
	List<FacebookInvitableFriendData> _friendDataArray;

	List<UI_FacebookFriendItem> _showFriendItemList = new List<UI_FacebookFriendItem>();
	List<FacebookInvitableFriendData> _showFriendList = new List<FacebookInvitableFriendData>();
	/// <summary>
	/// Count shown in _selectedNumText; SelectedNum adds to it, while ChangeSelectAll, SearchEvent
	/// and ClearShowFriendList overwrite it.
	/// </summary>
	public int totalSelectedNum = 0;
	bool _isSelectAll;
	public bool isSelectAll {
		get {
			return _isSelectAll;
		}
		set {
			_isSelectAll = value;
			_selectAllButton.selected = _isSelectAll;
			// Assigning 0 adds nothing to totalSelectedNum, so this only rewrites the count label.
			SelectedNum = 0;
		}
	}

	int _selectedNum;
	public int SelectedNum {
		get {
			return _selectedNum;
		}
		set {
			_selectedNum = value;
			// The value is added, not stored as the total: with totalSelectedNum at 3, setting 1
			// shows 4, and setting 0 leaves 3.
			totalSelectedNum = totalSelectedNum + _selectedNum;
			_selectedNumText.text = totalSelectedNum.ToString();
		}
	}

	public FacebookInviteWindow()
	{
		_uiSource = new FacebookInviteUISource();
		AddUISource(_uiSource);
		HadGaussianBlur = true;
		PackageName = "Desc_FacebookInvite";
		ResourceName = "FacebookSendInvitation";
		HadTopUI = false;
	}

	protected override void OnInit()
	{
		base.OnInit();

		_mainNode = contentPane as UI_FacebookSendInvitation;
		_clearButton = _mainNode.m_search.m_clearButton as UI_CloseButton;
		_selectAllButton = _mainNode.m_selectAll.m_selectAllButton;
		_sendButton = _mainNode.m_sendButton;
		_nameTextInput = _mainNode.m_search.m_inputName;
		_facebookFriendShow = _mainNode.m_friendShow;
		_friendList = _facebookFriendShow.m_haveFriend;
		_selectedNumText = _mainNode.m_selectedNum;

		_clearButton.onClick.Add(OnClearBtnEvent);
		_selectAllButton.onClick.Add(OnSelectAllEvent);
		_sendButton.onClick.Add(OnSendEvent);
		_nameTextInput.onChanged.Add(ShowClearBtnEvent);
		_nameTextInput.onFocusOut.Add(SearchEvent);
		_friendDataArray = null;
		_friendDataArray = DataHandler<FacebookManager, Dictionary<string,object> >.Instance.GetInvitableFriends(50);

		_friendList.itemRenderer = RenderListItem;
		// This must run before OnSelectAllEvent, because setting numItems here creates the rows
		// that ChangeSelectAll walks. isSelectAll starts false, so the toggle turns it on and the
		// window opens with every row selected.
		ClearShowFriendList();
		OnSelectAllEvent();

		// Registered under this window so Dispose can drop the handler with RemoveRegister(this).
		NotificationCenter.Default.Register("AppRequestResult", this, (msg) => AppRequestResult(msg));
	}

	public override void Dispose()
	{
		NotificationCenter.Default.RemoveRegister(this);
		_uiSource.RemovePackage();
		base.Dispose();
	}

	void OnClearBtnEvent()
	{
		_nameTextInput.text = null;
		_clearButton.visible = false;
		ClearShowFriendList();
		// Clearing the search restores the full uninvited list and reselects every row.
		ChangeSelectAll(true);
	}

	void OnSelectAllEvent()
	{
		isSelectAll = !isSelectAll;
		ChangeSelectAll(isSelectAll);
	}

	void ChangeSelectAll(bool selectAll)
	{
		_selectAllButton.selected = selectAll;
		totalSelectedNum = 0;
		// Walks only the rows the list currently holds, i.e. those from the latest numItems
		// refresh.
		foreach (var item in _friendList.GetChildren())
		{
			UI_FacebookFriendItem child = (UI_FacebookFriendItem)item;
			child.isSelected = selectAll;
			child.OnSelectStatus();
		}
	}

	void OnSendEvent()
	{
		List<string> tokenArray = new List<string>();
		List<FacebookInvitableFriendData> showInvitableFriendArray = new List<FacebookInvitableFriendData>();
		foreach (var item in _friendList.GetChildren())
		{
			UI_FacebookFriendItem child = (UI_FacebookFriendItem)item;
			// Only selected friends not marked Invited add their Token; selected rows already
			// invited add nothing.
			if (child.isSelected && child.FriendData.Invited == false)
			{
				tokenArray.Add(child.FriendData.Token);
			}else if(child.isSelected == false)
			{
				showInvitableFriendArray.Add(child.FriendData);
			}
		}
		DataHandler<FacebookManager, Dictionary<string,object> >.Instance.AppRequest(Common.LocalizedStringForKey("邀请好友"), Common.LocalizedStringForKey("一起来玩吧"), tokenArray, null, "invite");
	}

	void AppRequestResult(NotificationMessage msg)
	{
		Debug.Log("Invite request success");

		// A message without UserInfo leaves the window open.
		if (msg.UserInfo != null)
		{
			CloseBtnEvent();
		}
	}

	void ShowClearBtnEvent()
	{
		if (_nameTextInput.text.Length != 0)
		{
			_clearButton.visible = true;
		}
		else
		{
			_clearButton.visible = false;
		}
	}

	/// <summary>
	/// Runs when the search field loses focus. Matching is a case-sensitive prefix test, so "An"
	/// keeps "Anna" but not "anna", and an empty search keeps every uninvited friend.
	/// </summary>
	void SearchEvent()
	{
		int _haveSelectedNum = 0;
		string searchString = _nameTextInput.text;
		_showFriendList.Clear();
		// Emptied here and refilled by RenderListItem when numItems is set below, so the loop
		// after it counts only the rows just rendered.
		_showFriendItemList.Clear();
		foreach (var item in _friendDataArray)
		{
			if (item.Name.StartsWith(searchString) && item.Invited == false)
			{
				_showFriendList.Add(item);
			}
		}

		if (_showFriendList.Count <= 0)
		{
			_facebookFriendShow.m_FriendStatus.selectedPage = "searchNoFriend";
			_friendList.numItems = 0;
		}
		else
		{
			_facebookFriendShow.m_FriendStatus.selectedPage = "haveFriend";
			_friendList.numItems = _showFriendList.Count;
			foreach (var item in _showFriendItemList)
			{
				if (item.m_selectButton.selected)
				{
					_haveSelectedNum++;
				}
			}
		}

		totalSelectedNum = _haveSelectedNum;

		_selectedNumText.text = totalSelectedNum.ToString();
	}

	/// <summary>
	/// Unlike SearchEvent, an empty result leaves numItems as it was, and the count becomes the
	/// number of uninvited friends.
	/// </summary>
	void ClearShowFriendList()
	{
		_showFriendList.Clear();
		foreach (var item in _friendDataArray)
		{
			if (item.Invited == false)
			{
				_showFriendList.Add(item);
			}
		}

		if (_showFriendList.Count <= 0)
		{
			_facebookFriendShow.m_FriendStatus.selectedPage = "noFriend";
		}
		else
		{
			_facebookFriendShow.m_FriendStatus.selectedPage = "haveFriend";
			_friendList.numItems = _showFriendList.Count;
		}

		totalSelectedNum = _showFriendList.Count;
		_selectedNumText.text = totalSelectedNum.ToString();
	}

	void RenderListItem(int index, GObject obj)
	{
		UI_FacebookFriendItem item = obj as UI_FacebookFriendItem;
		item.FriendData = _showFriendList[index];
		string nameString = item.FriendData.Name;
		item.m_nameLabel.text = nameString;
		// A label 428.4 wide gives fontSize 0.5 and, being wider than 386, is shortened by
		// Common.CutUserName; labels up to 386 keep the full name.
		float fontSize = 214.2f / item.m_nameLabel.actualWidth;
		if (item.m_nameLabel.actualWidth > 386)
		{
			nameString = Common.CutUserName(nameString, fontSize);
			item.m_nameLabel.text = nameString;
		}

		// 逻辑数据
		_showFriendItemList.Add(item);
		// Gives the row access to this window's public totalSelectedNum, SelectedNum and
		// isSelectAll.
		item.FacebookInviteWindow = this;
	}
}
