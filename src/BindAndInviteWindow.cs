/*
 * Shows a popup with a spaceship part's icon and asks the player either to connect Facebook or, if
 * the account is already bound, to invite friends. The mode string ("bind" or "invite") is chosen
 * once in the constructor and drives the status page, the button label, the click handling and the
 * statistics sent. OnInit registers the part under that mode, hooks the button and subscribes to
 * login, bind-confirmation and invite-result notifications. BindAndInviteEvent disables the button
 * after each action, and those notification handlers enable it again. Closing asks for
 * confirmation first, and a confirmed close cancels the part registration.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Desc_FreeUpgradePart;
using Desc_Base;
using UnityEngine;
using QuavoLin;
using QuavoLin.NotificationCenter;

/// <summary>
/// Supplies the four packages the popup draws from; RemovePackage releases the same four and is
/// called from the window's Dispose.
/// </summary>
internal class BindAndInviteUISource : IUISource
{
	private bool _loaded;

	public BindAndInviteUISource()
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

	/// <summary>
	/// The callback runs right after the AddPackage calls, inside this same Load call.
	/// </summary>
	public void Load(UILoadCallback callback)
	{
		CacheManager.AddPackage ("Resource_Login", null);
		CacheManager.AddPackage ("Resource_SpaceShip", null);
		CacheManager.AddPackage ("Resource_FreeUpgradePart", null);
		CacheManager.AddPackage ("Desc_FreeUpgradePart", null);
		_loaded = true;
		callback ();
	}

	public void RemovePackage ()
	{
		CacheManager.RemovePackage ("Resource_Login");
		CacheManager.RemovePackage ("Resource_SpaceShip");
		CacheManager.RemovePackage ("Resource_FreeUpgradePart");
		CacheManager.RemovePackage ("Desc_FreeUpgradePart");
	}
}

public class BindAndInviteWindow : PopupWindow
{
	private UI_BindAndInvitePopupNode _mainNode;
	private UI_BindAndInviteNode _node;
	private BindAndInviteUISource _uiSource;
	private SpaceShipPartData _partData;
	/// <summary>
	/// Either "bind" or "invite", set only in the constructor; the status controller pages use the
	/// same two strings.
	/// </summary>
	private string _type;

	private bool _isFirstBind;
	/// <summary>
	/// Filled by ReloadFacebookButton; zero or less means no reward is configured, so no count
	/// label and no reward window.
	/// </summary>
	private int _rewardId;

	public BindAndInviteWindow(SpaceShipPartData partData) : base()
	{
		// An existing Facebook binding selects invite mode, otherwise bind mode.
		_type = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.CheckFacebookBindSocial () ? "invite" : "bind";
		_partData = partData;
		_uiSource = new BindAndInviteUISource();
		AddUISource(_uiSource);
		HadGaussianBlur = true;
		HadTopUI = false;
		this.PackageName = "Desc_FreeUpgradePart";
		this.ResourceName = "BindAndInvitePopupNode";
	}

	public override void Dispose ()
	{
		_uiSource.RemovePackage ();
		base.Dispose ();
	}

	protected override void OnInit ()
	{
		base.OnInit ();

		_mainNode = this.contentPane as UI_BindAndInvitePopupNode;
		_node = _mainNode.m_node;

		string partIconUrl = string.Format ("ui://Resource_SpaceShip/SpaceShipPart{0}", _partData.PartId);
		_node.m_icon.url = UIPackage.NormalizeURL (partIconUrl);

		_mainNode.m_status.selectedPage = _type;
		ReloadFacebookButton ();
		_node.m_facebookButton.onClick.Add (FacebookEvent);

		// CloseBtnEvent undoes this registration with CancelSocialPart when the player leaves
		// through the close dialog.
		DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.AddSocialPart(_partData.PartId, _type);

		// After a login the button is usable again, and if the account is now bound the current
		// mode's action runs again through BindAndInviteEvent.
		NotificationCenter.Default.Register ("LoginSuccess", this, delegate(NotificationMessage msg) {
			_node.m_facebookButton.touchable = true;
			Debug.Log("Login success");
			if(DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.CheckFacebookBindSocial())
			{
				BindAndInviteEvent();
			}
		});

		// The alert's OK opens the first-bind reward window. BindAndInviteEvent disables the
		// button, so the button is enabled again only after that call.
		NotificationCenter.Default.Register ("UserBindThirdIdConfirmNotification", this, (msg) => {
			Debug.Log("Bind success");
			var title = string.Empty;
			var message = Common.LocalizedStringForKey("Bind Success");
			var alertWindow = new AlertWindow(title, message, AlertWindowStatus.OkTitle, () => {
				FirstBindRewardWindow();
			});

			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alertWindow);
			BindAndInviteEvent();

			_node.m_facebookButton.touchable = true;
		});

		NotificationCenter.Default.Register ("AppRequestResult", this, delegate(NotificationMessage msg) {
			AppRequestResult(msg);
		});
	}

	/// <summary>
	/// Reads the _rewardId cached by ReloadFacebookButton. This popup closes only when the reward
	/// window closes, so with no reward id nothing closes here.
	/// </summary>
	private void FirstBindRewardWindow()
	{
		Debug.Log("_rewardId:" + _rewardId);
		if (_rewardId > 0) {
			Debug.Log("Pop up reward window");
			var reward = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(_rewardId);
			var rewards = DictionaryConvert.listValue(reward, "list");

			var data = new Dictionary<string, object>();
			data.Add("title", Common.LocalizedStringForKey("获得"));
			data.Add("rewards", rewards);

			var rewardWindow = new RewardWindow(new List<object>() { data });
			rewardWindow.OnClose += delegate(){
				this.ClosePopupWindow(true);
			};
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(rewardWindow);
		}
	}

	/// <summary>
	/// The count label shows the count of the first entry in the configured reward list, e.g. a
	/// count of 50 becomes "+50". If there is no reward id or no first entry, the label is left
	/// unchanged.
	/// </summary>
	private void ReloadFacebookButton()
	{
		var btn = _node.m_facebookButton as LoginButton;

		if (_type == "bind") {
			btn.m_status.selectedPage = "Connect";
			btn.title = Common.LocalizedStringForKey ("CONNECT");
		} else if (_type == "invite") {
			btn.m_status.selectedPage = "Invite";
			btn.title = Common.LocalizedStringForKey ("INVITE MATES");
		}

		_rewardId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetBindFacebookRewardId ("shipBindFacebookReward");
		if (_rewardId > 0) {
			var reward = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig (_rewardId);
			var rewards = DictionaryConvert.listValue (reward, "list");
			var commonReward = ListConvert.dictionaryValue (rewards, 0);
			if(commonReward != null)
			{
				int count = DictionaryConvert.intValue(commonReward, "count");
				btn.m_countLabel.text = string.Format("+{0}", count);
			}
		}
	}

	/// <summary>
	/// The button is enabled for every result, but the success alert (whose OK closes this popup)
	/// appears only when the notification carries UserInfo.
	/// </summary>
	private void AppRequestResult(NotificationMessage msg)
	{
		Debug.Log("Invite request success");
		_node.m_facebookButton.touchable = true;

		if (msg.UserInfo != null) {
			var title = string.Empty;
			var message = Common.LocalizedStringForKey("Invite Success");
			var alertWindow = new AlertWindow(title, message, AlertWindowStatus.OkTitle, () => {
				ClosePopupWindow(true);
			});

			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alertWindow);
		}
	}

	private void FacebookEvent()
	{
		var spaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
		// E.g. ship 2, part 5, level 3 gives "upgradePart-Ship2-Part5-Level3". It is recorded only
		// in invite mode, before the shared action runs.
		string inviteTypeScene = string.Format ("{0}-Ship{1}-Part{2}-Level{3}", "upgradePart", spaceShipData.SpaceShipId, _partData.PartId, _partData.Level);

		if (_type.Equals ("invite")) {
			DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebStatisticAdd ("Statistic_InviteFriendScene", new Dictionary<string, object>(){ {"inviteScene", inviteTypeScene} });
		}

		BindAndInviteEvent ();
	}

	/// <summary>
	/// Shared by the button click and the notification handlers. Bind mode starts a Facebook login
	/// and counts the click. Invite mode records the scene and then either opens the invite window
	/// when logged in and bound, or starts a login. Either way the button ends up disabled.
	/// </summary>
	private void BindAndInviteEvent()
	{
		if (_type.Equals ("bind")) {
			if(FacebookManager.IsLoggedIn && DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.CheckFacebookBindSocial())
			{
				ClosePopupWindow(true);
			}

			DataHandler<FacebookManager, Dictionary<string, object>>.Instance.Login();

			DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebStatisticAdd("Statistic_ClickFacebookBindButtonCount", null);
		} else if (_type.Equals ("invite")) {
			DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebStatisticAdd("inviteFacebookScene", new Dictionary<string, object>(){ {"inviteScene", "upgradePart"} });

			if(FacebookManager.IsLoggedIn && DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.CheckFacebookBindSocial())
			{
				var facebookInviteWindow = new FacebookInviteWindow();
				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(facebookInviteWindow);
			} else {
				DataHandler<FacebookManager, Dictionary<string, object>>.Instance.Login();
			}
		}

		_node.m_facebookButton.touchable = false;
	}

	/// <summary>
	/// The first callback only enables the button again and keeps the window open. The second
	/// closes the window and cancels the part registration made in OnInit.
	/// </summary>
	public override void CloseBtnEvent ()
	{
		Closeing = true;

		var title = Common.LocalizedStringForKey ("COLSE WINDOW WILL LOSE THIS SPECIAL CHANCE! ARE YOU SURE?");
		var alertWindow = new AlertWindow(null, title, AlertWindowStatus.Confirm, () => {
			_node.m_facebookButton.touchable = true;
		}, () => {
			ClosePopupWindow(true);
			DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.CancelSocialPart(_type);
		});
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alertWindow);

		// The captions are set after ShowWindow, from their own localization keys.
		alertWindow.ConfirmButton.text = Common.LocalizedStringForKey("取消");
		alertWindow.CancelButton.text = Common.LocalizedStringForKey("确定");
	}
}
