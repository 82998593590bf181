/*
 * Shows the current area's map as the first page of a horizontal list, with each later area
 * rendered as a locked page. OnInit builds the list, takes the map node from page 0, sets up the
 * auto-explore button and three timers, and subscribes to notifications that bracket each explore.
 * The start notification sets _isExploreing and stops list dragging. The finish notification plays
 * a reward or mode animation on the mask node, and the standby notification clears the flag and
 * allows dragging again. Capture handlers on the buttons swallow clicks during an explore or the
 * auto-button reveal, and any such click turns auto explore off.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using Facebook.Unity;
using QuavoLin.NotificationCenter;
using DG.Tweening;

public class AreaMapWindow : PopupWindow
{
	public const string WindowResourceName = "AreaMapPopupNode";

	private Desc_AreaMap.UI_AreaMapPopupNode _mainNode = null;
	private BaseUISource _uiSource = null;
	private Desc_AreaMap.AreaMapMaskNode _maskNode = null;
	private Desc_AreaMap.AreaBattleInfoNode _battleInfoNode = null;
	private GList _areasList = null;
	private GButton _mapButton = null;
	private Desc_AreaMap.AutoExploreButton _autoExploreButton = null;
	private Desc_Icon.ItemUseNode _goldBuffNode = null;
	private Desc_AreaMap.AreaMapNode _areaMapNode = null;
	/// <summary>
	/// Seconds of unscaled idle time counted by GuideUpdateTime; most blocking conditions reset it
	/// to 0.
	/// </summary>
	private float _currentTime = 0f;
	/// <summary>
	/// True from the explore start notification until the standby notification. While set it blocks
	/// auto explore, the guide timer and the unlock reveal, and it makes CaptureAllEvent stop click
	/// propagation.
	/// </summary>
	private bool _isExploreing = false;
	private bool _isUnlockAutoExplore = false;
	/// <summary>
	/// True only while the pop-in tween from ShowInAutoButtonAnimation is running.
	/// </summary>
	public bool IsUnlockAutoExplorePlaying = false;
	/// <summary>
	/// Set when auto explore is unlocked but the reveal animation has not yet been recorded in user
	/// defaults. UpdateUnlockAutoButtonStatus checks it every frame.
	/// </summary>
	private bool _checkUnlockAuto = false;
	private List<AreaData> _areaDatas = null;
	/// <summary>
	/// Makes sure only the first finish notification of each explore is handled;
	/// ExploreStartAnimationNotification resets it.
	/// </summary>
	private bool _exploreReward = false;
	private float _guideTriggerTime = 2f;

	/// <summary>
	/// The package name comes from the current area id, so area 3 loads "Resource_AreaMap3"
	/// together with the two shared packages. GetCurrentAreaData must return an area here.
	/// </summary>
	public AreaMapWindow () : base ()
	{
		AreaData areaData = AreaDataHandler.Instance.GetCurrentAreaData ();
		string resourceName = string.Format ("Resource_AreaMap{0}", areaData.AreaId);

		_uiSource = new BaseUISource (true, new string[]{resourceName, "Desc_AreaMap", "Desc_Ads"});
		AddUISource (_uiSource);
		PackageName = "Desc_AreaMap";
		ResourceName = WindowResourceName;
	}

	public Desc_AreaMap.UI_AreaMapPopupNode MainNode {
		get {
			return _mainNode;
		}
	}

	public GList AreasList {
		get {
			return _areasList;
		}
	}

	public Desc_AreaMap.AutoExploreButton AutoExploreButton {
		get {
			return _autoExploreButton;
		}
	}

	public Desc_Icon.ItemUseNode GoldBuffNode {
		get {
			return _goldBuffNode;
		}
	}

	public bool IsExploreing {
		get {
			return _isExploreing;
		}
	}

	/// <summary>
	/// The new TimerCallback instances still remove the registered callbacks, because delegates
	/// compare equal by target and method. The guide timer is removed even when OnInit never added
	/// it.
	/// </summary>
	public override void Dispose ()
	{
		Timers.inst.Remove (new TimerCallback (GuideUpdateTime));
		Timers.inst.Remove (new TimerCallback (AutoExploreUpdate));
		Timers.inst.Remove (new TimerCallback (UpdateUnlockAutoButtonStatus));
		_uiSource.RemovePackage ();
		base.Dispose ();
	}

	public override void CloseBtnEvent ()
	{
		// Closeing is set before the base close runs, and the attacked-reward popup option is
		// queued for later display.
		Closeing = true;
		PopupDataHandler.Instance.AddPopupOption (PopupNodeOption.PopupNodeOptionAttackedReward);
		base.CloseBtnEvent ();
	}

	protected override void OnInit ()
	{
		base.OnInit ();

		//topView
		_topView.ReloadUI (UIProtocol.ResourceReloadAreaMap);
		_topView.ReloadLocation (UIProtocol.ResourceLocationTypeMiddle);

		//mainNode.
		_mainNode = (Desc_AreaMap.UI_AreaMapPopupNode)contentPane;
		_battleInfoNode = (Desc_AreaMap.AreaBattleInfoNode)_mainNode.m_battleInfo;

		// The full-screen mask starts hidden through RestView(false) and is not touchable, so it
		// never takes input itself.
		_maskNode = (Desc_AreaMap.AreaMapMaskNode)Desc_AreaMap.UI_AreaMapMaskNode.CreateInstance ();
		_maskNode.MakeFullScreen ();
		AddChild (_maskNode);
		_maskNode.RestView (false);
		_maskNode.touchable = false;

		_mapButton = _mainNode.m_mapButton;
		_mapButton.onClick.Add (MapBtnEvent);

		// Order matters below: numItems and EnsureBoundsCorrect must run before GetAreaMapNode
		// reads child 0. AutoExploreButtonInit also needs _autoExploreButton to be assigned first.
		_areasList = _mainNode.m_areasList.m_list;
		_areasList.itemRenderer = RenderListItem;
		_areasList.itemProvider = ItemProvider;
		_areasList.scrollItemToViewOnClick = false;
		_areaDatas = AreaDataHandler.Instance.GetCurAreas ();
		_areasList.numItems = _areaDatas.Count;
		_areasList.EnsureBoundsCorrect ();

		_areaMapNode = GetAreaMapNode ();
		_areaMapNode.OnUnlockBegin += PlayUnlockAnimationBegin;
		_areaMapNode.OnUnlockEnd += PlayUnlockAnimationEnd;
		_autoExploreButton = (Desc_AreaMap.AutoExploreButton)_areaMapNode.m_autoButton;
		_goldBuffNode = (Desc_Icon.ItemUseNode)_areaMapNode.m_goldBuffButton;
		_goldBuffNode.CheckHadGoldBuff ();
		AutoExploreButtonInit ();
		if (GuideDataHandler.Instance.HadAreaIntensifyGuide ()) {
			Timers.inst.AddUpdate (GuideUpdateTime);
		}
		Timers.inst.AddUpdate (UpdateUnlockAutoButtonStatus);
		// Auto explore is polled every 0.5 seconds rather than every frame, while the other two
		// timers run every frame.
		Timers.inst.Add (0.5f, -1, AutoExploreUpdate);

		// Captures every click on the window, so taps during a manual explore reach the map node
		// whichever child was hit.
		onClick.AddCapture (MaskSkinEvent);

		AddCaptureToAllButton ();

		NotificationCenter.Default.Register ("ExploreStartAnimationNotification", this, (msg) => {
			ExploreStartAnimationNotification(msg);
		});
		NotificationCenter.Default.Register ("ExploreFinishAnimationNotification", this, (msg) => {
			ExploreFinishAnimationNotification(msg);
		});
		NotificationCenter.Default.Register ("ExploreFinishStandbyAnimationNotification", this, (a) => {
			UpdateExploreEndStatus();
		});
		NotificationCenter.Default.Register ("PopupWindowOnHideNotification", this, (a) => {
			CheckCanUpdateBattleInfo ();
		});
		NotificationCenter.Default.Register ("AreaBattleInfoReloadNotification", this, (a) => {
			CheckCanUpdateBattleInfo ();
		});
		NotificationCenter.Default.Register ("ReloadData", this, (msg) => {
			AutoExploreButtonUnlockReload();
		});
	}

	/// <summary>
	/// Runs on ReloadData. It reveals the button only when auto explore has become unlocked while
	/// the button is hidden and the reveal is not yet recorded. Scale 0 plus visible lets
	/// UpdateUnlockAutoButtonStatus grow the button into view.
	/// </summary>
	private void AutoExploreButtonUnlockReload ()
	{
		_isUnlockAutoExplore = UnlockSystemDataHandler.Instance.IsSystemUnlocked ("autoExplore");
		if (_isUnlockAutoExplore && !_autoExploreButton.visible) {
			bool hadCheck = Common.BoolFromUserDefaults ("AutoExploreAnimationKey");
			if (!hadCheck) {
				_checkUnlockAuto = true;
				_autoExploreButton.scale = new Vector2 (0, 0);
				_autoExploreButton.visible = true;
			}
		}
	}

	/// <summary>
	/// Visibility follows the unlock state. An unlocked button whose reveal was never recorded
	/// starts at scale 0 and waits for the per-frame reveal check.
	/// </summary>
	private void AutoExploreButtonInit ()
	{
		_isUnlockAutoExplore = UnlockSystemDataHandler.Instance.IsSystemUnlocked ("autoExplore");
		_autoExploreButton.onClick.Add (AutoExploreEvent);
		_autoExploreButton.visible = _isUnlockAutoExplore;
		if (AreaDataHandler.Instance.IsAutoExplore) {
			_autoExploreButton.SetAuto (true);
		}
		if (_isUnlockAutoExplore) {
			bool hadCheck = Common.BoolFromUserDefaults ("AutoExploreAnimationKey");
			if (!hadCheck) {
				_autoExploreButton.scale = new Vector2 (0, 0);
				_checkUnlockAuto = true;
			}
		}
	}

	/// <summary>
	/// Index 0 is the current area's map node and every other index is a lock node. These casts
	/// must match the URLs that ItemProvider returns for the same index. UnlockAnimated is true
	/// while the area unlock animation is still unviewed.
	/// </summary>
	private void RenderListItem (int index, GObject obj)
	{
		if (index == 0) {
			Desc_AreaMap.AreaMapNode areaMapNode = (Desc_AreaMap.AreaMapNode)obj;
			areaMapNode.MakeFullScreen ();
			areaMapNode.UnlockAnimated = !AreaUnlockViewData ();
			areaMapNode.AreaData = _areaDatas [index];
		} else {
			Desc_AreaMap.AreaLockNode areaLockNode = (Desc_AreaMap.AreaLockNode)obj;
			areaLockNode.MakeFullScreen ();
			areaLockNode.AreaData = _areaDatas [index];
		}
	}

	private string ItemProvider (int index)
	{
		if (index == 0) {
			return "ui://xdp1cklcdz1ef";
		}
		return "ui://xdp1cklcdz1eg";
	}

	/// <summary>
	/// Refreshes the battle info only when the topmost window is this one, matched by resource
	/// name.
	/// </summary>
	private void CheckCanUpdateBattleInfo ()
	{
		PopupWindow popupNode = GRoot.inst.GetTopWindow () as PopupWindow;
		if (popupNode != null && popupNode.ResourceName.Equals (ResourceName)) {
			_battleInfoNode.UpdateShowList ();
		}
	}

	/// <summary>
	/// Reads the "viewed" flag from the message data; a missing entry counts as not viewed.
	/// </summary>
	private bool AreaUnlockViewData ()
	{
		Dictionary<string, object> mapData = MessageDataHandler.Instance.GetMessageData ("areaAnimation", "unlock", false);
		return DictionaryConvert.boolValue<string, object> (mapData, "viewed", false);
	}

	private bool ExploreUnlockViewData ()
	{
		Dictionary<string, object> mapData = MessageDataHandler.Instance.GetMessageData ("areaAnimation", "exploreUnlock", false);
		return DictionaryConvert.boolValue<string, object> (mapData, "viewed", false);
	}

	/// <summary>
	/// When both animations have been viewed, the window shows normally and OnShown runs at once.
	/// Otherwise the close button and top view move to y -200, and the auto button and gold buff
	/// move left by their own widths. The map button is hidden and list input is off. The area
	/// unlock animation plays first; the explore unlock animation plays only after the area one has
	/// been viewed. OnShown is not called on this path; PlayUnlockAnimationEndToOnShown, hooked to
	/// OnUnlockEnd, calls it.
	/// </summary>
	protected override void DoShowAnimation ()
	{
		bool hadUnlockAreaAnimation = AreaUnlockViewData ();
		bool hadExploreAnimation = ExploreUnlockViewData ();

		if (hadUnlockAreaAnimation && hadExploreAnimation) {
			_areaMapNode.PlayFriendAnimation();

			if (_areaMapNode.VisitShipNode != null) {
				_areaMapNode.VisitShipNode.onClick.AddCapture (CaptureAllEvent);
			}

			PlayShowAdsAnimation();
			FacebookLikeButtonAnimation();

			OnShown ();
		} else {
			_mainNode.m_closeButton.y = -200;
			_topView.y = -200;
			_mapButton.visible = false;
			_areasList.touchable = false;
			_autoExploreButton.x = 0 - _autoExploreButton.actualWidth;
			_goldBuffNode.x = 0 - _goldBuffNode.actualWidth;
			if (!hadUnlockAreaAnimation) {
				RecordShowStoryPopup ();
				Common.SetBoolToUserDefaults (true, "PlaySpaceShipAnimation");
				_areaMapNode.PlayUnlockAnimation ();
			} else if (!hadExploreAnimation) {
				UpgradeShipStoryDataHandler.Instance.AddPlayStoryOption (PlayStoryOption.PlayStoryOptionExploreAnimation);
				_areaMapNode.PlayUnlockExploreAnimation ();
			}
		}
	}

	private void PlayUnlockAnimationBegin ()
	{
		_areaMapNode.PlayAreaMapUnlockCloseEvent ();
	}

	private void PlayUnlockAnimationEnd ()
	{
		PlayUnlockAnimationEndToOnShown ();
	}

	/// <summary>
	/// Tweens the hidden controls back over .5/3, about 0.167 seconds. After the same interval, the
	/// callback restores list touch and the map button, starts the ads and like-button animations,
	/// reloads the model view and finally calls OnShown. SetTarget(this) ties the sequence to this
	/// window as its DOTween target.
	/// </summary>
	private void PlayUnlockAnimationEndToOnShown ()
	{
		_topView.TweenMoveY (0, .5f / 3);
		_mainNode.m_closeButton.TweenMoveY (0, .5f / 3);

		_autoExploreButton.TweenMoveX(0, .5f / 3);
		_goldBuffNode.TweenMoveX(-5, .5f / 3);
		Sequence sequence = DOTween.Sequence ();
		sequence.AppendInterval (.5f / 3)
			.AppendCallback (() => {
				_areasList.touchable = true;
				UpgradeShipStoryDataHandler.Instance.RemovePlayStoryOption (PlayStoryOption.PlayStoryOptionExploreAnimation);
				_mapButton.visible = true;
				PlayShowAdsAnimation();
				FacebookLikeButtonAnimation();
				_areaMapNode.AreaMapUnlockReloadModelView ();
				OnShown ();
			}).SetTarget (this);
	}

	/// <summary>
	/// Stores a per-ship key, such as "StoryUpgradeShipRecordShow2" for ship id 2, but only when
	/// that ship has a story config.
	/// </summary>
	private void RecordShowStoryPopup ()
	{
		SpaceShipData data = SpaceShipDataHandler.Instance.GetCurrentSpaceShipData ();
		List<object> areasStoryConfig = UpgradeShipStoryDataHandler.Instance.GetStoryConfig (data.SpaceShipId);
		if (areasStoryConfig != null) {
			string key = "StoryUpgradeShipRecordShow" + data.SpaceShipId;
			Common.SetBoolToUserDefaults (true, key);
		}
	}

	private void FacebookLikeButtonAnimation ()
	{
		_areaMapNode.FacebookLikeButtonAnimation ();
	}

	/// <summary>
	/// Runs every frame while the area-intensify guide applies. It removes itself once guides 10000
	/// and 10007 are both complete. Otherwise it adds unscaled frame time while the player sits
	/// idle on page 0 with this window on top. At 60 fps and timeScale 1, about 120 idle frames
	/// reach the 2-second threshold, post both guide notifications and restart the count. A story
	/// playing in the area pauses the count without resetting it.
	/// </summary>
	private void GuideUpdateTime (object param)
	{
		bool hadComplete = GuideDataHandler.Instance.GetGuideComplete (10000);
		bool hadTaskComplete = GuideDataHandler.Instance.GetGuideComplete (10007);
		if (hadComplete && hadTaskComplete) {
			_currentTime = 0;
			Timers.inst.Remove (GuideUpdateTime);
			return;
		}

		if (GuideDataHandler.Instance.IsGuiding) {
			_currentTime = 0;
			return;
		}

		if (_isExploreing) {
			_currentTime = 0;
			return;
		}

		if (UpgradeShipStoryDataHandler.Instance.CheckInAreaPlay ()) {
			return;
		}

		bool isCurrentPage = _areasList.scrollPane.currentPageX == 0;
		if (!isCurrentPage) {
			_currentTime = 0;
			return;
		}

		PopupWindow popupWindow = GRoot.inst.GetTopWindow () as PopupWindow;
		if (popupWindow == null) {
			_currentTime = 0;
			return;
		}
		if (popupWindow != null && !popupWindow.ResourceName.Equals(ResourceName)) {
			_currentTime = 0;
			return;
		}

		if (ScrollPane.draggingPane == _mainNode.m_areasList.m_list.scrollPane) {
			_currentTime = 0;
			return;
		}

		float timeChange = Time.deltaTime / Time.timeScale;
		_currentTime += timeChange;
		if (_currentTime >= _guideTriggerTime) {
			_currentTime = 0;
			NotificationCenter.Default.Post ("IntensifyExploreGuideCheckNotification");
			NotificationCenter.Default.Post ("GuideTriggerWithFosterageVistResultNotification");
		}
	}

	/// <summary>
	/// Turning auto off elsewhere only syncs the button here. With auto on, an explore starts only
	/// when there is no guide, no explore in progress and no story in the area, page 0 is showing,
	/// and this window is on top.
	/// </summary>
	private void AutoExploreUpdate (object param)
	{
		if (!AreaDataHandler.Instance.IsAutoExplore) {
			if (_autoExploreButton.Auto) {
				_autoExploreButton.SetAuto (false);
			}
			return;
		}

		if (GuideDataHandler.Instance.IsGuiding) {
			return;
		}

		if (_isExploreing) {
			return;
		}

		if (UpgradeShipStoryDataHandler.Instance.CheckInAreaPlay ()) {
			return;
		}

		bool isCurrentPage = _areasList.scrollPane.currentPageX == 0;
		if (!isCurrentPage) {
			return;
		}

		PopupWindow popupWindow = GRoot.inst.GetTopWindow () as PopupWindow;
		if (popupWindow != null && popupWindow.ResourceName.Equals(ResourceName)) {
			_areaMapNode.DoExploreEvent ();
		}
	}

	/// <summary>
	/// Starts the reveal once nothing else is playing and this window is on top.
	/// IsUnlockAutoExplorePlaying stops it from restarting every frame, and the tween's completion
	/// clears _checkUnlockAuto.
	/// </summary>
	private void UpdateUnlockAutoButtonStatus (object param)
	{
		if (!_checkUnlockAuto) {
			return;
		}

		if (UpgradeShipStoryDataHandler.Instance.CheckInAreaPlay ()) {
			return;
		}

		if (IsExploreing) {
			return;
		}

		if (IsUnlockAutoExplorePlaying) {
			return;
		}

		PopupWindow popupWindow = GRoot.inst.GetTopWindow () as PopupWindow;
		if (popupWindow == null || !popupWindow.ResourceName.Equals(ResourceName)) {
			return;
		}

		ShowInAutoButtonAnimation ();
	}

	private void MapBtnEvent ()
	{
		NotificationCenter.Default.Post ("GuideStepInTouchShipExploreNotification");
		AreaMapUnlockWindow areaMapPopup = new AreaMapUnlockWindow (false);
		PopupDataHandler.Instance.ShowWindow (areaMapPopup);
	}

	/// <summary>
	/// Shows the mask and marks the explore as running with no reward handled yet. It also turns
	/// off drag scrolling between area pages.
	/// </summary>
	private void ExploreStartAnimationNotification (NotificationMessage msg)
	{
		_maskNode.RestView (true);
		_isExploreing = true;
		_exploreReward = false;
		ShieldAllTouchEvent (false);
	}

	/// <summary>
	/// With user info, key "reward" plays the reward animation, then checks bonuses and runs
	/// MaskResourceAnimationEnd. Any other key plays the mode animation and then
	/// MaskTitleAnimationEnd. With no user info, it goes straight to MaskResourceAnimationEnd.
	/// </summary>
	private void ExploreFinishAnimationNotification (NotificationMessage msg)
	{
		if (_exploreReward) {
			return;
		}
		_exploreReward = true;

		if (msg.UserInfo != null) {
			NotificationCenter.Default.Post ("GuideStepInWaitExploreAnimationNotification");
			Dictionary<string, object> userInfo = msg.UserInfo.toDictionary (null);
			string key = DictionaryConvert.stringValue<string, object> (userInfo, "key", null);
			_maskNode.ShowView (userInfo);
			if (key.Equals ("reward")) {
				_maskNode.PlayRewardAnimation (_areaMapNode, delegate() {
					_areaMapNode.CheckHadBonus ();
					MaskResourceAnimationEnd ();
				});
			} else {
				_maskNode.PlayModeAnimation (delegate() {
					MaskTitleAnimationEnd ();
				});
			}
		} else {
			MaskResourceAnimationEnd ();
		}
	}

	/// <summary>
	/// Hides the mask and returns the map node to standby. Zero energy in an area with id above 1
	/// queues the pending reward and turns auto explore off. The first such case ever also queues
	/// the register option, and if the area map is on top, the free-energy popups are queued and
	/// triggered. In area 1, zero energy triggers none of this.
	/// </summary>
	private void MaskResourceAnimationEnd ()
	{
		_maskNode.RestView (false);
		_areaMapNode.ExploreCompleteToStandby ();
		ResourceData energyData = ResourceDataHandler.Instance.GetResourceData ("energy");
		NotificationCenter.Default.Post("GuideStepInWaitExploreRewardAnimationNotification");
		if (energyData.Count == 0 && _areaMapNode.AreaData.AreaId > 1) {
			PopupDataHandler.Instance.AddPopupOption (PopupNodeOption.PopupNodeOptionPendingReward);
			AreaDataHandler.Instance.IsAutoExplore = false;
			bool areaMapShowRegisterAlertNode = Common.BoolFromUserDefaults ("AreaMapShowRegisterAlertNode");
			if (!areaMapShowRegisterAlertNode) {
				PopupDataHandler.Instance.AddMapOption (PopupMapOption.Register);
				Common.SetBoolToUserDefaults (true, "AreaMapShowRegisterAlertNode");
			}
			if (FairyGUI_Getter.IsAreaMapAtTop (GRoot.inst)) {
				UserDataHandler.Instance.InviteScene = "freeEnergy";
				UserDataHandler.Instance.BindScene = "freeEnergy";
				PopupDataHandler.Instance.AddMapOption (PopupMapOption.FreeGift);
				PopupDataHandler.Instance.AddMapOption (PopupMapOption.EnergyPack);
				PopupDataHandler.Instance.TriggerMapOption ();
			}
		}
	}

	/// <summary>
	/// Same energy check as after a reward, but auto explore stays on and no free-energy popups are
	/// shown.
	/// </summary>
	private void MaskTitleAnimationEnd ()
	{
		_maskNode.RestView (false);
		_areaMapNode.PopupShowBattleHandlerData ();
		ResourceData energyData = ResourceDataHandler.Instance.GetResourceData ("energy");
		if (energyData.Count == 0 && _areaMapNode.AreaData.AreaId > 1) {
			PopupDataHandler.Instance.AddPopupOption (PopupNodeOption.PopupNodeOptionPendingReward);
			bool areaMapShowRegisterAlertNode = Common.BoolFromUserDefaults ("AreaMapShowRegisterAlertNode");
			if (!areaMapShowRegisterAlertNode) {
				PopupDataHandler.Instance.AddMapOption (PopupMapOption.Register);
				Common.SetBoolToUserDefaults (true, "AreaMapShowRegisterAlertNode");
			}
		}
	}

	/// <summary>
	/// Runs on the standby notification and is the only place that clears _isExploreing; it also
	/// turns drag scrolling back on.
	/// </summary>
	private void UpdateExploreEndStatus ()
	{
		_isExploreing = false;
		ShieldAllTouchEvent (true);
	}

	/// <summary>
	/// Toggles auto explore. Before enabling, it checks the area config's "cost" list. Not enough
	/// energy shows the free-energy popups and leaves auto off, while any other error code still
	/// lets auto turn on. A newly enabled auto starts an explore at once when none is running.
	/// </summary>
	private void AutoExploreEvent ()
	{
		if (!AreaDataHandler.Instance.IsAutoExplore) {
			AreaData areaData = AreaDataHandler.Instance.GetCurrentAreaData ();
			Dictionary<string, object> costConfig = areaData.Config;
			List<object> costs = costConfig ["cost"].toList (null);
			ServerErrorCode error = ObjectDataHandler.Instance.CheckEnough (costs);
			if (error == ServerErrorCode.ENERGY_NOT_ENOUGH) {
				_areaMapNode.RecoverUpdateResource ();
				UserDataHandler.Instance.InviteScene = "freeEnergy";
				UserDataHandler.Instance.BindScene = "freeEnergy";
				PopupDataHandler.Instance.AddMapOption (PopupMapOption.FreeGift);
				PopupDataHandler.Instance.AddMapOption (PopupMapOption.EnergyPack);
				PopupDataHandler.Instance.TriggerMapOption ();
				return;
			}
		}

		if (AreaDataHandler.Instance.IsAutoExplore) {
			AreaDataHandler.Instance.IsAutoExplore = false;
			_autoExploreButton.SetAuto (false);
		} else {
			AreaDataHandler.Instance.IsAutoExplore = true;
			_autoExploreButton.SetAuto (true);
		}
		
		if (!_isExploreing && AreaDataHandler.Instance.IsAutoExplore) {
			_areaMapNode.ExploreBtnEvent ();
		}
	}

	/// <summary>
	/// Forwards taps to the map node only during a manual explore; during auto explore they are
	/// ignored.
	/// </summary>
	private void MaskSkinEvent (EventContext context)
	{
		if (_isExploreing && !AreaDataHandler.Instance.IsAutoExplore) {
			_areaMapNode.MaskSkinEvent ();
		}
	}

	public Desc_AreaMap.AreaMapNode GetAreaMapNode ()
	{
		Desc_AreaMap.AreaMapNode areaMapNode = (Desc_AreaMap.AreaMapNode)_areasList.GetChildAt (0);
		return areaMapNode;
	}

	/// <summary>
	/// touchEffect controls dragging of the list's scroll pane, which moves between area pages.
	/// </summary>
	private void ShieldAllTouchEvent (bool CanTouch)
	{
		_areasList.scrollPane.touchEffect = CanTouch;
	}

	/// <summary>
	/// Attaches CaptureAllEvent in the capture phase to every control that could start something
	/// mid-explore: the close button, top view buttons, map, explore, friend boss, ads, like and
	/// battle info buttons.
	/// </summary>
	private void AddCaptureToAllButton ()
	{
		//close
		_mainNode.m_closeButton.onClick.AddCapture (CaptureAllEvent);

		List<GObject> buttons = TopView.GetAllButton ();
		foreach (GObject button in buttons) {
			button.onClick.AddCapture (CaptureAllEvent);
		}

		_mapButton.onClick.AddCapture (CaptureAllEvent);

		_areaMapNode.m_exploreButton.onClick.AddCapture (CaptureAllEvent);

		_areaMapNode.m_friendBoss.onClick.AddCapture (CaptureAllEvent);
		_areaMapNode.m_areaAdsNode.onClick.AddCapture (CaptureAllEvent);
		_areaMapNode.m_facebookLikeBtn.onClick.AddCapture (CaptureAllEvent);

		_battleInfoNode.m_button.onClick.AddCapture (CaptureAllEvent);
		_battleInfoNode.m_closeButton.onClick.AddCapture (CaptureAllEvent);
	}

	/// <summary>
	/// Stopping propagation keeps the buttons' own click handlers from running during an explore or
	/// the reveal. When auto explore is on, any captured tap switches it off, even if propagation
	/// was stopped.
	/// </summary>
	private void CaptureAllEvent (EventContext context)
	{
		if (context != null) {
			if (_isExploreing || IsUnlockAutoExplorePlaying) {
				context.StopPropagation ();
			}
			if (AreaDataHandler.Instance.IsAutoExplore) {
				AutoExploreEvent ();
			}
		}
	}

	/// <summary>
	/// The user-default key is written before the tween starts, so the reveal is recorded once
	/// started even if it never finishes. The button scales to 1.1 and back to 1, each step about
	/// 0.167 seconds. On completion it becomes touchable and a guide check is posted.
	/// </summary>
	public void ShowInAutoButtonAnimation ()
	{
		IsUnlockAutoExplorePlaying = true;
		Common.SetBoolToUserDefaults (true, "AutoExploreAnimationKey");
		Sequence sequence = DOTween.Sequence ();
		sequence.Append (_autoExploreButton.TweenScale (new Vector2 (1.1f, 1.1f), .5f / 3))
			.Append (_autoExploreButton.TweenScale (new Vector2 (1f, 1f), .5f / 3))
			.OnComplete (() => {
				_checkUnlockAuto = false;
				_autoExploreButton.touchable = true;
				IsUnlockAutoExplorePlaying = false;
				NotificationCenter.Default.Post ("AutoExploreShowOutGuideCheckNotification");
			}).SetTarget (this);
	}

	private void PlayShowAdsAnimation ()
	{
		Desc_Ads.UI_AreaAdsButton model = (Desc_Ads.UI_AreaAdsButton)_areaMapNode.m_areaAdsNode;
		model.Awake ();
	}

	/// <summary>
	/// Passes this window's name and the energy and gold keys to the popup handler.
	/// </summary>
	public void RecoverUpdateResource ()
	{
		List<object> keyList = new List<object> (){ "energy", "gold" };
		PopupDataHandler.Instance.RecoverUpdateResource (WindowResourceName, keyList, null);
	}
	
	public void StopUpdateResource ()
	{
		List<object> keyList = new List<object> (){ "energy", "gold" };
		// One entry marks energy with count -1 for the popup handler.
		List<object> addList = new List<object> (){ new Dictionary<string,object>(){{"key", "energy"}, {"count", -1}}};
		PopupDataHandler.Instance.StopUpdateResource (WindowResourceName, keyList, addList);
	}
}

/// <summary>
/// Loads three fixed packages synchronously for another UI, not the area-specific one.
/// </summary>
class FriendBossInviteUISource : IUISource
{
	bool _loaded;

	public FriendBossInviteUISource ()
	{
	}

	#region IUISource implementation

	/// <summary>
	/// The callback runs right after the packages are added, and loaded stays true after the first
	/// Load. RemovePackage does not reset it.
	/// </summary>
	public void Load (UILoadCallback callback)
	{
		CacheManager.AddPackage ("Resource_AreaMap", null);
		CacheManager.AddPackage ("Resource_AreaMapOptimize", null);
		CacheManager.AddPackage ("Desc_AreaMap", null);
		_loaded = true;
		callback ();
	}

	public void RemovePackage ()
	{
		CacheManager.RemovePackage ("Resource_AreaMap");
		CacheManager.RemovePackage ("Resource_AreaMapOptimize");
		CacheManager.RemovePackage ("Desc_AreaMap");
	}

	public string fileName {
		get;
		set;
	}

	public bool loaded {
		get { return _loaded; }
	}
	#endregion
}
