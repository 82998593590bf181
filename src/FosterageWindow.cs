/*
 * Shows a user's visit page: player info, battle team, spaceship, fosterage slots, an optional
 * reward and an add-friend button. Only the constructor that takes a user id leads to a server
 * visit. With a zero id, OnInit stops after wiring the buttons. Otherwise it registers the
 * notifications, picks the "myself" or "user" page, sends WebVisit and sets the add button. A
 * successful VisitResult reply goes to Reload, which pushes each section present into its child
 * node. Friend and pending list changes refresh the button label, and friend results enable the
 * button that AddBtnEvent disables.
 */
using System.Collections.Generic;
using FairyGUI;
using Desc_Fosterage;
using MiviZo;
using QuavoLin.NotificationCenter;

public class FosterageWindow : PopupWindow
{
	/// <summary>
	/// Stays 0 with the parameterless constructor, which makes OnInit skip the visit request and
	/// every notification registration.
	/// </summary>
	private int _userId;
	private FosterageUISource _uiSource;

	private UI_FosteragePopupNode _mainNode;

	/// <summary>
	/// Unlike the user-id constructor, this one also hides the top UI.
	/// </summary>
	public FosterageWindow() : base()
    {
		_uiSource = new FosterageUISource();
		AddUISource(_uiSource);
		HadTopUI = false;
		this.PackageName = "Desc_Fosterage";
		this.ResourceName = "FosteragePopupNode";
	}

	public FosterageWindow(int userId) : base()
	{
		_userId = userId;
		_uiSource = new FosterageUISource();
		AddUISource (_uiSource);
		this.PackageName = "Desc_Fosterage";
		this.ResourceName = "FosteragePopupNode";
	}

	public int UserId
	{
		get
		{
			return _userId;
		}
	}

	public UI_FosteragePopupNode MainNode
	{
		get
		{
			return _mainNode;
		}
	}

	public override void Dispose ()
	{
		_uiSource.RemovePackage ();
		base.Dispose ();
	}

	protected override void OnInit ()
	{
		base.OnInit ();

		_mainNode = this.contentPane as UI_FosteragePopupNode;
		_mainNode.m_addButton.onClick.Add (AddBtnEvent);
		_mainNode.m_rewardButton.onClick.Add (RewardBtnEvent);
		// Places the resource bar on the left before the page-specific ReloadUI call below picks
		// what it shows.
		_topView.ReloadLocation (UIProtocol.ResourceLocationTypeLeft);

		FosterageNode node = _mainNode.m_visitNode.m_fosterageNode as FosterageNode;
		// A click on the fosterage node runs the same add-friend flow as the add button.
		node.NodeEvent += AddBtnEvent;

		if (_userId == 0) {
			return;
		}

		// Only replies that are WebSocketMessages with no error code and a dictionary payload
		// reach Reload; anything else is ignored.
		NotificationCenter.Default.Register ("VisitResult", this, delegate(NotificationMessage msg) {
			WebSocketMessage message = msg.UserInfo as WebSocketMessage;
			if(message == null)
			{
				return;
			}
			if(message.ErrorCode == ServerErrorCode.NoError)
			{
				Dictionary<string, object> data = ObjectConvert.toDictionary(message.Data);
				if(data != null)
				{
					Reload(data);
				}
			}
		});
		NotificationCenter.Default.Register ("FriendDataReloadNotification", this, delegate(NotificationMessage msg) {
			ReloadAddBtn();
		});
		NotificationCenter.Default.Register ("PendingsDataReloadNotification", this, delegate(NotificationMessage msg) {
			ReloadAddBtn();
		});
		NotificationCenter.Default.Register ("FriendConfirmFriendResultNotification", this, delegate(NotificationMessage msg) {
			_mainNode.m_addButton.touchable = true;
		});
		NotificationCenter.Default.Register ("FriendAddFriendResultNotification", this, delegate(NotificationMessage msg) {
			_mainNode.m_addButton.touchable = true;
		});

		int userId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId ();
		// Visiting your own id selects the "myself" page with gems shown. Any other id selects
		// "user" with no resources shown.
		if (_userId == userId) {
			_mainNode.m_status.selectedPage = "myself";
			_topView.ReloadUI (ResourceReloadOption.GemShow);
		} else {
			_mainNode.m_status.selectedPage = "user";
			_topView.ReloadUI (ResourceReloadOption.None);
		}
		// Sent after the VisitResult handler is registered, and that handler is where the reply is
		// processed.
		DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebVisit (_userId);
		ReloadAddBtn ();
	}

	public override void CloseBtnEvent ()
	{
		// Clears the "fosterage" scene tag that AddBtnEvent sets before sending a friend request.
		DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.AddFriendScene = null;

		base.CloseBtnEvent ();
	}

	/// <summary>
	/// An existing friend hides the button. An incoming request from this user labels it ACCEPT.
	/// Otherwise it reads ADD MATE when CanAddToPending allows a request, or SIGNALING... when it
	/// does not.
	/// </summary>
	private void ReloadAddBtn()
	{
		FriendData friendData = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.GetFriendById (_userId);
		if (friendData == null) {
			_mainNode.m_addButton.visible = true;

			FriendData requestData = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.GetRequestById (_userId);
			if (requestData != null) {
				_mainNode.m_addButton.text = Common.LocalizedStringForKey("ACCEPT");
			} else {
				bool canAddPending = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.CanAddToPending(_userId);
				// 添加好友
				_mainNode.m_addButton.text = canAddPending ? Common.LocalizedStringForKey("ADD MATE") : Common.LocalizedStringForKey("SIGNALING...");
			}
		} else {
			_mainNode.m_addButton.visible = false;
		}
	}

	/// <summary>
	/// Every key is optional, and a missing key leaves that node unchanged. The exception is
	/// "reward": without it the hasReward page switches to "NO". The fosterage node always receives
	/// _userId, even when there is no slot data.
	/// </summary>
	private void Reload(Dictionary<string, object> data)
	{
		object rewardObject;
		if (data.TryGetValue ("reward", out rewardObject)) {
			_mainNode.m_hasReward.selectedPage = "YES";
			Dictionary<string, object> rewards = ObjectConvert.toDictionary (rewardObject);
			var btn = _mainNode.m_rewardButton as VisitRewardButton;
			btn.Data = rewards;
		} else {
			_mainNode.m_hasReward.selectedPage = "NO";
		}

		UI_VisitNode visitNode = _mainNode.m_visitNode;
		object userObject;
		if (data.TryGetValue ("user", out userObject)) {
			Dictionary<string, object> userData = ObjectConvert.toDictionary (userObject);
			var playerInfoNode = visitNode.m_playerInfoNode as PlayerInfoNode;
			playerInfoNode.Data = userData;
		}

		object teamObject;
		if (data.TryGetValue ("usingTeam", out teamObject)) {
			Dictionary<string, object> teamData = ObjectConvert.toDictionary (teamObject);
			var battleTeamNode = visitNode.m_battleTeamInfoNode as BattleTeamInfoNode;
			battleTeamNode.Data = teamData;
		}

		var spaceShipNode = visitNode.m_spaceShipNode as SpaceShipInfoNode;
		object itemObject;
		if (data.TryGetValue ("selected", out itemObject)) {
			Dictionary<string, object> itemData = ObjectConvert.toDictionary (itemObject);
			spaceShipNode.ItemData = itemData;
		}
		object shipObject;
		if (data.TryGetValue ("spaceShip", out shipObject)) {
			Dictionary<string, object> spaceShipData = ObjectConvert.toDictionary (shipObject);
			spaceShipNode.Data = spaceShipData;
		}

		var fosterageNode = visitNode.m_fosterageNode as FosterageNode;
		fosterageNode.UserId = _userId;
		// Reuses shipObject and itemObject as out targets, since their earlier values are no
		// longer read.
		if (data.TryGetValue("fosterageSlotCount", out shipObject)) {
			fosterageNode.FosterageSlotCount = ObjectConvert.toInt(shipObject);
		}
		if (data.TryGetValue("unlockSystem", out itemObject)) {
			fosterageNode.UnlockData = ObjectConvert.toDictionary (itemObject);
		}
		object slotObject;
		if (data.TryGetValue ("fosterageSlot", out slotObject)) {
			Dictionary<string, object> fosterageSlotData = ObjectConvert.toDictionary (slotObject);
			fosterageNode.Data = fosterageSlotData;
		}
		// Posted at the end of every Reload, even when the reply held none of the keys.
		NotificationCenter.Default.Post ("GuideTriggerWithFosterageVistResultNotification");
	}

	/// <summary>
	/// Follows the same checks as ReloadAddBtn. An existing friend or a refused pending request
	/// shows an alert and returns with the button still touchable. An incoming request is
	/// confirmed. Otherwise the scene is tagged and AddFriend is sent. The button is disabled only
	/// after a request goes out.
	/// </summary>
	private void AddBtnEvent()
	{
		FriendData friendData = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.GetFriendById (_userId);
		if (friendData != null) {
			var title = Common.LocalizedStringForKey ("添加好友");
			// The server error code, converted to a string, serves as the localization key for the
			// alert text.
			var message = Common.LocalizedStringForKey (ObjectConvert.toString (ServerErrorCode.HAS_ALREADY_BEEN_FRIEND));
			var alertWindow = new AlertWindow (title, message, AlertWindowStatus.OkTitle);
			DataHandler<PopupDataHandler, Dictionary<string, object>> .Instance.ShowWindow (alertWindow);

			return;
		}

		FriendData requestData = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.GetRequestById (_userId);
		if (requestData != null) {
			DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.ConfirmFriend (_userId, true);
		} else {
			bool canAddPending = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.CanAddToPending(_userId);
			if (!canAddPending) {
				var title = Common.LocalizedStringForKey ("添加好友");
				var message = Common.LocalizedStringForKey (ObjectConvert.toString (ServerErrorCode.HAS_ALREADY_APPLIED));
				var alertWindow = new AlertWindow (title, message, AlertWindowStatus.OkTitle);
				DataHandler<PopupDataHandler, Dictionary<string, object>> .Instance.ShowWindow (alertWindow);

				return;
			}

			DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.AddFriendScene = "fosterage";
			// 添加好友
			DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.AddFriend(_userId);
		}
		_mainNode.m_addButton.touchable = false;
	}

	private void RewardBtnEvent()
	{

	}
}
