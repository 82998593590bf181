/*
 * Shows a popup where the user picks a name, an avatar and a national flag, either to register or
 * to update (`_type` "register" or "update"). Avatar id "0" stands for the account's own avatar,
 * loaded by user id or platform path; other ids map to local `UserHeadIcon` images. Two virtual
 * lists render avatars and flags, and clicking an item stores its id and redraws the list and
 * preview. The flag list pages horizontally with left and right buttons. The name is trimmed into
 * `_userName` on Return or focus loss. OK validates its length and then sends registration data or
 * writes user data and calls `WebFinishOpenCG`.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using QuavoLin;
using QuavoLin.NotificationCenter;

public class UserSetNameMainWindow : PopupWindow
{
	private Desc_UserSetName.UI_UserSetNameMain _mainNode;
	private Desc_Icon.UI_AvatarIconNode _avatarIconNode;
	private Desc_Icon.UI_NationalFlagIconNode _nationalFlagNode;

	private List<object> _avatarList;
	private List<object> _flagList;

	private string _avatarId;
	private string _flagId;
	private string _userName;

	private int _allPage;
	private int _curPage;

	private string _platformKey;
	private string _platformId;

	private string _type;

	private bool _isPlatform;

	private bool _notTouchAvatar;

	/// <summary>
	/// `isPlatform` gates all platform-specific behaviour. A platform key alone is not enough.
	/// </summary>
	public UserSetNameMainWindow(string userName, string type, bool isPlatform = false)
	{
		_isPlatform = isPlatform;
		_userName = userName;

		_platformKey = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.PlatformKey;
		_platformId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.PlatformId;

		_type = type;

		HadGaussianBlur = true;
		HadTopUI = false;
		PackageName = "Desc_UserSetName";
		ResourceName = "UserSetNameMain";
	}

	protected override void OnInit()
	{
		base.OnInit();

		_mainNode = base.contentPane as Desc_UserSetName.UI_UserSetNameMain;
		_mainNode.m_userNode.m_status.selectedPage = "default";

		_mainNode.m_userNode.m_avatarNode.onClick.Add(AvatarEvent);
		_mainNode.m_userNode.m_nationalFlagNode.onClick.Add(NationalFlagEvent);
		_mainNode.m_userNode.m_leftButton.onClick.Add(LeftEvent);
		_mainNode.m_userNode.m_rightButton.onClick.Add(RightEvent);

		_mainNode.m_userNode.m_leftButton.visible = false;
		_mainNode.m_userNode.m_rightButton.visible = false;

		// The avatar defaults to "1", and an update starts from the stored avatar. A platform user
		// who has not finished the opening sequence is forced to avatar "0" with avatar editing
		// locked.
		_avatarId = "1";
		_avatarList = DataHandler<UserAvatarDataHander, Dictionary<string, object>>.Instance.GetHeadList();

		if(_type.Equals("update"))
		{
			_avatarId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetAvatar();
		}

		if(_platformKey != null && _isPlatform)
		{
			bool finishOpenCG = CustomizeDataHandler.Instance.GetUserData("finishOpenCG").toBool(false);
			if(!finishOpenCG)
			{
				_avatarId = "0";
				_notTouchAvatar = true;
			}
		}

		_flagId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetNationalFlag();
		_flagList = DataHandler<UserAvatarDataHander, Dictionary<string, object>>.Instance.GetNationalFlagList();

		_avatarIconNode = _mainNode.m_userNode.m_avatarNode as Desc_Icon.UI_AvatarIconNode;
		ReloadAvatarIconNode();

		_nationalFlagNode = _mainNode.m_userNode.m_nationalFlagNode.m_nationalFlagNode as Desc_Icon.UI_NationalFlagIconNode;
		// The flag preview starts unselected, since `AvatarEvent` below opens on the avatar tab.
		_nationalFlagNode.m_selectIcon.visible = false;
		ReloadNationalFlagNode();

		_mainNode.m_userNode.m_avatarList.itemRenderer = RenderAvatarListItem;
		_mainNode.m_userNode.m_avatarList.SetVirtual();
		_mainNode.m_userNode.m_avatarList.onClickItem.Add(ClickAvatarItem);
		ReloadAvatarComplete();


		_mainNode.m_userNode.m_nationalFlagList.itemRenderer = RenderFlagListItem;
		_mainNode.m_userNode.m_nationalFlagList.SetVirtual();
		_mainNode.m_userNode.m_nationalFlagList.onClickItem.Add(ClickFlagItem);
		// Scrolling the flag list recomputes which page buttons are visible.
		_mainNode.m_userNode.m_nationalFlagList.scrollPane.onScroll.Add(DoFlagPage);

		_mainNode.m_userNode.m_nationalFlagList.numItems = _flagList.Count;
		// Flags are paged 30 at a time, for example 61 flags give `CeilToInt(2.03)` = 3 pages.
		_allPage = Mathf.CeilToInt(_flagList.Count / 30f);

		if(_userName != null)
		{
			_mainNode.m_userNode.m_inputLabel.text = _userName.Trim();
		}

		_mainNode.m_userNode.m_inputLabel.keyboardInput = true;
		_mainNode.m_userNode.m_inputLabel.onKeyDown.Add(InputNameEvent);
		_mainNode.m_userNode.m_inputLabel.onFocusOut.Add(InputFocusOut);

		_mainNode.m_userNode.m_okButton.onClick.Add(OkButtonEvent);

		// Opens on the avatar tab. When the avatar is locked, `AvatarEvent` returns early and the
		// status page stays "default".
		AvatarEvent();

		NotificationCenter.Default.Register("UserUpdateNameNotification", this, (NotificationMessage msg) => {
			CloseBtnEvent();
		});
	}

	/// <summary>
	/// Re-reads the platform key and id, then for platform users inserts an id 0 entry at the front
	/// if the list lacks one. The account avatar is thus always the first choice.
	/// </summary>
	private void ReloadAvatarComplete()
	{
		_platformKey = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.PlatformKey;
		_platformId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.PlatformId;

		ReloadAvatarIconNode();

		if(_platformKey != null && _isPlatform)
		{
			int index = _avatarList.FindIndex(x => {
				Dictionary<string, object> item = x.toDictionary();
				return item.intValue("id") == 0;
			});

			if(index < 0)
			{
				Dictionary<string, object> item = new Dictionary<string, object>();
				item.Add("id", 0);

				_avatarList.Insert(0, item);
			}
		}

		_mainNode.m_userNode.m_avatarList.numItems = _avatarList.Count;
	}

	/// <summary>
	/// Linear search by flag id that returns the flag's url, or `string.Empty` if no flag matches.
	/// </summary>
	private string GetNationalFlagIcon(string flagId)
	{
		for(int i=0; i<_flagList.Count; i++)
		{
			Dictionary<string, object> item = _flagList[i].toDictionary();
			string id = item.stringValue("id");
			string url = item.stringValue("url");

			if(id == flagId)
			{
				return url;
			}
		}

		return string.Empty;
	}

	private void ReloadAvatarIconNode()
	{
		Desc_Base.AvatarNode avatarNode = _avatarIconNode.m_avatar as Desc_Base.AvatarNode;
		if(_avatarId.Equals("0"))
		{
			int userId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId();
			ReloadAvatarIcon(avatarNode.m_icon, userId);

		}
		else
		{
			avatarNode.m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("UserHeadIcon{0}.png", _avatarId));
		}
	}

	/// <summary>
	/// A nonzero user id requests that user's avatar texture, and the callback applies it only when
	/// the result's userId matches. For user id 0 the platform avatar path is used: no path clears
	/// the icon, and otherwise a texture already present in the cache is shown.
	/// </summary>
	private void ReloadAvatarIcon(GLoader icon, int userId)
	{
		if(userId != 0)
		{
			UserAvatarData avatarData = DataHandler<UserAvatarDataHander, Dictionary<string, object>>.Instance.LoadUserAvatarTexture(icon, userId.toString(), "0");
			if(avatarData != null)
			{
				avatarData.AutoDelete = true;
				// 發請求
				avatarData.DoLoadAvatarTexture(delegate(Dictionary<string, object> results) {
					int resultUserId = results.intValue("userId");
					if(resultUserId == userId)
					{
						Texture2D texture = results.objectValue("texture") as Texture2D;
						if(texture != null)
						{
							Rect uvRect = new Rect(0, 0, texture.width, texture.height);
							icon.texture = new NTexture(texture, uvRect);
						}
					}
				});
			}
		}
		else
		{
			string fullPath = null;
			if(_platformKey != null && _platformId != null)
			{
				fullPath = GlobalController.Instance.GetPlatformAvatarPath(_platformKey, _platformId);
			}

			if(fullPath == null)
			{
				icon.url = string.Empty;
			}
			else
			{
				ZalvaRix.AvatarTextureCacheObject imageObj = CacheManager.AddAvatarTexture(fullPath);
				if(imageObj.Texture != null)
				{
					Rect uvRect = new Rect(0, 0, imageObj.Texture.width, imageObj.Texture.height);
					icon.texture = new NTexture(imageObj.Texture, uvRect);
				}
			}
		}
	}

	private void ReloadNationalFlagNode()
	{
		string path = GetNationalFlagIcon(_flagId);
		_nationalFlagNode.m_Icon.url = SingletonData<FileUtils>.Instance.GetFullPath(path);
		// The flag title is shown only for flag id "1", matching the list rendering.
		_nationalFlagNode.m_title.visible = _flagId.Equals("1");
	}

	/// <summary>
	/// Does nothing while the avatar is locked, so the avatar tab cannot be opened.
	/// </summary>
	private void AvatarEvent()
	{
		if(_notTouchAvatar)
			return;

		_mainNode.m_userNode.m_status.selectedPage = "avatar";
		_avatarIconNode.m_selected.selectedPage = "YES";
		_nationalFlagNode.m_selectIcon.visible = false;

		_mainNode.m_userNode.m_leftButton.visible = false;
		_mainNode.m_userNode.m_rightButton.visible = false;
	}

	private void NationalFlagEvent()
	{
		_mainNode.m_userNode.m_status.selectedPage = "flag";
		_avatarIconNode.m_selected.selectedPage = "NO";
		_nationalFlagNode.m_selectIcon.visible = true;

		CheckLeftRightButtonVisible();
	}

	/// <summary>
	/// First page of several shows only right, the right-most page shows only left, a single page
	/// hides both, and any middle page shows both. Example: with 3 pages on page 1 (zero-based),
	/// both show.
	/// </summary>
	private void CheckLeftRightButtonVisible()
	{
		if(_mainNode.m_userNode.m_nationalFlagList.scrollPane.currentPageX == 0 && _allPage > 1)
		{
			_mainNode.m_userNode.m_leftButton.visible = false;
			_mainNode.m_userNode.m_rightButton.visible = true;
		}
		else if(_mainNode.m_userNode.m_nationalFlagList.scrollPane.isRightMost && _allPage > 1)
		{
			_mainNode.m_userNode.m_leftButton.visible = true;
			_mainNode.m_userNode.m_rightButton.visible = false;
		}
		else if(_allPage == 1)
		{
			_mainNode.m_userNode.m_leftButton.visible = false;
			_mainNode.m_userNode.m_rightButton.visible = false;
		}
		else
		{
			_mainNode.m_userNode.m_leftButton.visible = true;
			_mainNode.m_userNode.m_rightButton.visible = true;
		}
	}

	private void RenderAvatarListItem(int index, GObject listItem)
	{
		Desc_Icon.UI_AvatarIconNode node = listItem as Desc_Icon.UI_AvatarIconNode;
		Dictionary<string, object> item = _avatarList[index].toDictionary();
		string id = item.stringValue("id");
		// The id is compared as a string with `_avatarId`, so the entry inserted with int 0 must
		// read back as "0" to match.
		bool isSelected = id.Equals(_avatarId);
		node.data = item;
		node.m_selected.selectedPage = isSelected ? "YES" : "NO";

		string url = item.stringValue("url");
		Desc_Base.AvatarNode avatarNode = node.m_avatar as Desc_Base.AvatarNode;
		if(id.Equals("0"))
		{
			int userId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId();
			ReloadAvatarIcon(avatarNode.m_icon, userId);
		}
		else
		{
			avatarNode.m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(url);
		}
	}

	private void ClickAvatarItem(EventContext context)
	{
		Desc_Icon.UI_AvatarIconNode node = context.data as Desc_Icon.UI_AvatarIconNode;
		Dictionary<string, object> item = node.data.toDictionary();

		string id = item.stringValue("id");
		_avatarId = id;
		// Reassigning `numItems` re-renders the virtual list so the highlight moves to the new id.
		_mainNode.m_userNode.m_avatarList.numItems = _avatarList.Count;
		ReloadAvatarIconNode();
	}

	private void RenderFlagListItem(int index, GObject listItem)
	{
		Desc_Icon.UI_NationalFlagIconNode node = listItem as Desc_Icon.UI_NationalFlagIconNode;
		Dictionary<string, object> item = _flagList[index].toDictionary();
		string name = item.stringValue("name");
		string url = item.stringValue("url");
		string id = item.stringValue("id");
		bool isSelected = id.Equals(_flagId);
		node.data = item;

		node.m_Icon.url = SingletonData<FileUtils>.Instance.GetFullPath(url);
		node.m_selectIcon.visible = isSelected;
		node.m_title.visible = id.Equals("1");
	}

	private void ClickFlagItem(EventContext context)
	{
		Desc_Icon.UI_NationalFlagIconNode node = context.data as Desc_Icon.UI_NationalFlagIconNode;
		Dictionary<string, object> item = node.data.toDictionary();
		string id = item.stringValue("id");

		_flagId = id;
		// Same redraw trick as for avatars so the select icon follows `_flagId`.
		_mainNode.m_userNode.m_nationalFlagList.numItems = _flagList.Count;
		ReloadNationalFlagNode();
	}

	private void DoFlagPage()
	{
		CheckLeftRightButtonVisible();
	}

	private void LeftEvent()
	{
		_mainNode.m_userNode.m_nationalFlagList.scrollPane.SetCurrentPageX(_mainNode.m_userNode.m_nationalFlagList.scrollPane.currentPageX -1, true);
		CheckLeftRightButtonVisible();
	}

	private void RightEvent()
	{
		_mainNode.m_userNode.m_nationalFlagList.scrollPane.SetCurrentPageX(_mainNode.m_userNode.m_nationalFlagList.scrollPane.currentPageX + 1, true);
		CheckLeftRightButtonVisible();
	}

	private void InputNameEvent(EventContext context)
	{
		InputEvent input = context.inputEvent;
		KeyCode keyCode = input.keyCode;

		switch(keyCode)
		{
		case KeyCode.Return:
			CheckUserName(_mainNode.m_userNode.m_inputLabel.text);
			break;
		default:
			break;
		}

		// The caret is pushed to the end of the text after every key.
		_mainNode.m_userNode.m_inputLabel.caretPosition = _mainNode.m_userNode.m_inputLabel.text.Length;
	}

	private void InputFocusOut()
	{
		CheckUserName(_mainNode.m_userNode.m_inputLabel.text);
	}

	private void CheckUserName(string userName)
	{
		_userName = userName.Trim();
	}

	private void OkButtonEvent()
	{
		// A name that was never committed counts as empty. Lengths measured by `Common.GetLength`
		// outside 2..12 show an alert and stop.
		string userName = _userName == null ? string.Empty : _userName;
		int length = Common.GetLength(userName);
		if(length < 2 || length > 12)
		{
			AlertWindow alertWindow = new AlertWindow(null, Common.LocalizedStringForKey("请输入2-20长度的字符", true), AlertWindowStatus.OnlyOkBtn, null, null);
			PopupDataHandler.Instance.ShowWindow(alertWindow);
			return;
		}

		// 球的國家
		List<object> mobileRegionList = JsonParse.DeserializeObject<List<object>>(CommonConfig.MobileRegionJson);
		string regionName = mobileRegionList.stringValue(0);
		if(regionName == null)
			regionName = "none";

		if(_type.Equals("register"))
		{
			// The window closes before the registration request is sent.
			ClosePopupWindow(true, false);

			Dictionary<string, object> userParams = new Dictionary<string, object>(){
				{"userName", _userName},
				{"country", regionName},
				{"avatar", _avatarId},
				{"nationalFlag", _flagId}
			};

			// Platform fields are sent only for platform users. `platformIdKey` is added only for
			// the "weixin" and "facebook" keys, and any other key sends none.
			if(_platformId != null && _isPlatform)
			{
				userParams.Add("platformId", _platformId);
			}
			if(_platformKey != null && _isPlatform)
			{
				// 球新增的 weixinId/facebookId 替換掉
				if(_platformKey.Equals("weixin"))
				{
					userParams.Add("platformIdKey", "weixinId");
				}
				else if(_platformKey.Equals("facebook"))
				{
					userParams.Add("platformIdKey", "facebookId");
				}
			}
	
			DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebUserRegister(userParams);
		}
		else if(_type.Equals("update"))
		{
			// Stores name, avatar and flag locally, then reports the opening sequence finished.
			// The window closes only when `UserUpdateNameNotification` arrives.
			DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.SetUserData("name", _userName, false);
			DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.SetUserData("avatar", _avatarId, false);
			DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.SetUserData("nationalFlag", _flagId, true);

			Dictionary<string, object> updateParams = new Dictionary<string, object>(){
				{"finishOpenCG", true}
			};
			DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebFinishOpenCG(updateParams);
		}
	}
}
