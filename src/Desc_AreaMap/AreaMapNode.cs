/*
 * Drives one area's map screen. The AreaData setter builds the background effects and particles
 * and refreshes the explore and friend-boss buttons from the area config. An explore tap runs a
 * fixed chain: SelectMode, the energy-cost animation, the ship's fly-out, then HandlerResultsData.
 * The server result arrives separately through "SelectModeResultNotification", and the
 * _shipMoveing and _resultsIsTrue flags line that result up with the animation chain. Unlock
 * sequences, visiting ships, friend-boss helper ships and the like-button visibility hang off
 * notifications registered in ConstructFromResource, and Dispose removes those registrations.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using FairyGUI;
using UnityEngine;
using DG.Tweening;
using QuavoLin.NotificationCenter;

namespace Desc_AreaMap
{
	/// <summary>
	/// Inherits the generated m_ child nodes from UI_AreaMapNode. ConstructFromResource must run
	/// before the AreaData setter, because the setter reaches _exploreButton through
	/// ReloadExploreData.
	/// </summary>
	public class AreaMapNode: UI_AreaMapNode
	{
		/// <summary>
		/// User-defaults key holding the integer mark passed to GetHelpFriendsAfter. It decides
		/// which helper friends have already had a ship animation.
		/// </summary>
		private const string FriendBossAnimationTimeStamp = "FriendBossAnimationTimeStamp";

		/// <summary>
		/// Trail effect for the single visiting ship. CreateVisitAnimation replaces it, and
		/// StopVisitAnimation clears its tracks.
		/// </summary>
		private SkeletonAnimation _locusNode;
		private VisitSpaceShipNode _visitShipNode;
		public VisitSpaceShipNode VisitShipNode { get { return _visitShipNode; } }
		private AreaData _areaData;
		private SkeletonAnimation _sceneEffectSaDown;
		private SkeletonAnimation _sceneEffectSaUp;
		/// <summary>
		/// Keyed by area id as a string. Each value splits on '|' into a skeleton name, a looping
		/// animation for the lower background and, optionally, one for the upper background. For
		/// example, area 5 gives three parts, so the upper node is shown; area 1 gives two parts,
		/// so it is hidden.
		/// </summary>
		private Dictionary<string, object> _sceneEffectSa = new Dictionary<string, object>() {
			{"1", "eft_ui_18|ui1"},
			{"2", "eft_ui_114|ui1"},
			{"3", "eft_ui_115|ui1"},
			{"4", "eft_ui_120|ui1"},
			{"5", "eft_ui_135|ui1_1|ui1_2"},
			{"6", "eft_ui_171|ui1"},
			{"7", "eft_ui_171|ui1"}
		};
		
		private SelectModeNode _selectModeNode;
		private Dictionary<string, object> _resultsData;
		/// <summary>
		/// When true, ReloadExploreData shows the friend boss from the global unlock system instead
		/// of the area's own mode status.
		/// </summary>
		public bool UnlockAnimated = false;
		/// <summary>
		/// True from a successful SelectMode until the fly-out ends. While it is set, an arriving
		/// result is only stored and is handled later in PlayExploreAnimationEnd.
		/// </summary>
		private bool _shipMoveing = false;
		/// <summary>
		/// Cleared when the server result is null. The pending animation callbacks then return
		/// early instead of continuing the explore chain.
		/// </summary>
		private bool _resultsIsTrue = false;
		
		private ExploreModeButton _exploreButton;
		
		/// <summary>
		/// Payload from "MonsterAddPopupNotification", kept until GetMonster can show it.
		/// </summary>
		private Dictionary<string, object> _GetMonsterData;
		
		public AreaMapNode()
		{

		}
		
		public void PlayFriendAnimation()
		{
			CreateVisitAnimation();
			CreateFriendBossAnimation();
		}
		
		/// <summary>
		/// Removes any earlier trail and ship first, so repeated calls never stack nodes. During a
		/// guide the old nodes are still removed, but no new ones are created.
		/// </summary>
		private void CreateVisitAnimation()
		{
			if (_locusNode != null) {
				_locusNode.graph.SetNativeObject(null);
				_locusNode = null;
			}
			
			if (_visitShipNode != null) {
				_visitShipNode.RemoveFromParent();
				_visitShipNode = null;
			}
			
			if (DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.IsGuiding) {
				return;
			}
			
			_locusNode = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_125");
			
			base.AddChild(_locusNode.graph);
			// Places the trail at the bottom edge of this node.
			_locusNode.graph.y = this.size.y;
			
			_visitShipNode = UI_VisitSpaceShipNode.CreateInstance() as VisitSpaceShipNode;
			base.AddChild(_visitShipNode);
			
			_visitShipNode.touchable = false;
			// Inserts the ship in the child list just before the explore button.
			base.SetChildIndexBefore(_visitShipNode, this.GetChildIndex(this.m_exploreButton));
			
			_visitShipNode.FollowIndex = 1;
			_visitShipNode.LocusNode = _locusNode;
			
			_visitShipNode.onClick.Add(RequestBtnEvent);
			
			PlayVisitAnimation();
		}
		
		private void PlayVisitAnimation()
		{
			_visitShipNode.PlayVisitAnimation();
		}
		
		private void StopVisitAnimation()
		{
			if (_visitShipNode != null) {
				_visitShipNode.StopVisitAnimation();
			}
			
			if (_locusNode != null) {
				_locusNode.clearTracks();
			}
		}
		
		/// <summary>
		/// Opens the window for the visiting friend's user id. A tap does nothing while the ship
		/// carries no friend data.
		/// </summary>
		private void RequestBtnEvent()
		{
			if(_visitShipNode.FriendData == null){
				return;
			}
			FosterageWindow window = new FosterageWindow(_visitShipNode.FriendData.UserId);
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
		}
		
		/// <summary>
		/// Returns early during a guide, when no mode data exists, or when the player's own boss
		/// has no data.
		/// </summary>
		private void CreateFriendBossAnimation()
		{
			if (DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.IsGuiding) {
				return;
			}
			
			FriendBossModeData modeData = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossModeData;
			
			if (modeData == null) {
				return;
			}
			
			FriendBossData friendBoss = modeData.FriendBossOfMine;
			
			if (friendBoss.IsNoneData) {
				return;
			}
			
			int storeInt = Common.IntegerFromUserDefaults(FriendBossAnimationTimeStamp);

			// The stored mark goes in by ref, so the call can move it forward.
			List<FriendData> friendDatas = friendBoss.GetHelpFriendsAfter(ref storeInt);

			// The mark is saved only when some friends were returned. An empty result leaves the
			// stored value unchanged, so the same window is checked again next time.
			if (friendDatas.Count == 0) {
				return;
			}
			
			CreateFriendShipNodes(friendDatas);
			
			Common.SetIntegerToUserDefaults(storeInt, FriendBossAnimationTimeStamp);
		}
		
		/// <summary>
		/// Creates one trail and one ship per friend, all starting at the friend-boss node's bottom
		/// centre. That point is mapped to root coordinates and back into this node's local space.
		/// </summary>
		private void CreateFriendShipNodes(List<FriendData> friendDatas)
		{	
			FriendBossModeNode friendBoss = this.m_friendBoss as FriendBossModeNode;
			
			Vector2 pos = friendBoss.LocalToRoot(friendBoss.bottomCenter, GRoot.inst);
			pos = RootToLocal(pos, GRoot.inst);
			
			for (int i = 0; i < friendDatas.Count; i++) {
				SkeletonAnimation locusNode = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_125");
				
				base.AddChild(locusNode.graph);
				locusNode.graph.xy = pos;
				
				FriendData friendData = friendDatas.objectValue<FriendData>(i);
				
				VisitSpaceShipNode visitShipNode = UI_VisitSpaceShipNode.CreateInstance() as VisitSpaceShipNode;
				base.AddChild(visitShipNode);
				// Each ship goes just before the friend-boss node in child order. FollowIndex
				// counts from 1, so the third friend gets 3.
				base.SetChildIndexBefore(visitShipNode, this.GetChildIndex(this.m_friendBoss));
				
				visitShipNode.FriendBossModeButton = this.m_friendBoss.m_top as FriendBossModeButton;
				visitShipNode.FollowIndex = i + 1;
				visitShipNode.LocusNode = locusNode;
				visitShipNode.FriendData = friendData;
				visitShipNode.PlayFriendBossAnimation();
			}
		}
		
		//解锁窗口 点击开始
		public event AreaMapUnlockBegin OnUnlockBegin;
		//解锁窗口 点击关闭
		public event AreaMapUnlockEnd OnUnlockEnd;
		
		public Dictionary<string, object> ResultsData
		{
			get {
				return _resultsData;
			}
		}

		public AreaData AreaData
		{
			get {
				return _areaData;
			}
			set {
				_areaData = value;
				
				// Looks the area id up in _sceneEffectSa. Index 1 is read without a check, so
				// every entry needs at least two parts.
				string sceneEffectSa = _sceneEffectSa.stringValue<string, object>(_areaData.AreaId.toString());
				
				string[] effectSa = sceneEffectSa.Split('|');
				
				string saName = effectSa[0];
				string downSaAnimationName = effectSa[1];
				
				// The skeleton is created inside the lower background's m_saNode at a scale factor
				// of 2 and loops the lower animation on track 0.
				_sceneEffectSaDown = SkeletonAnimation_Init.getSkeletonAnimationGGraph(saName, 2f, this.m_backgroundSaDownNode.m_saNode);
				_sceneEffectSaDown.setAnimationForTrack(0, downSaAnimationName, true);
				
				if (effectSa.LongLength == 3)
				{
					string upSaAnimationName = effectSa[2];
					this.m_backgroundSaUpNode.visible = true;
					
					_sceneEffectSaUp = SkeletonAnimation_Init.getSkeletonAnimationGGraph(saName, 2f, this.m_backgroundSaUpNode.m_saNode);
					_sceneEffectSaUp.setAnimationForTrack(0, upSaAnimationName, true);
				} else {
					this.m_backgroundSaUpNode.visible = false;
				}
				
				// The area controller has one page per area id, and the page name is the id's
				// text.
				this.m_area.selectedPage = _areaData.AreaId.toString();
				Desc_Base.SoildLabel saLabel = this.m_areaLabel as Desc_Base.SoildLabel;
				saLabel.FontSize = 115;
				saLabel.Text = Common.LocalizedStringForKey("Welcome to a new world");
				
				// Both particle layers are hidden first, so only area 4 (upper layer) or area 5
				// (lower layer) ends up showing one.
				this.m_particleGraphUp.visible = false;
				this.m_particleGraphDown.visible = false;
				
				if (_areaData.AreaId == 4) {

					ParticleSystem_Init.getParticleSystemGGraph("ParticleSnow", m_particleGraphUp);
					this.m_particleGraphUp.visible = true;

				} else if (_areaData.AreaId == 5) {
					ParticleSystem_Init.getParticleSystemGGraph("PraticleMap5", m_particleGraphDown);
					this.m_particleGraphDown.visible = true;
				}
				float fullScreenSaScale = GlobalController.Instance.FullScreenSaScale;
				
				// At a scale other than 1, both background nodes are scaled and centred on the
				// root. For example, a root 1136 wide and a node now 1400 wide gives x = (1136 -
				// 1400) / 2 = -132.
				if (fullScreenSaScale != 1) {
					this.m_backgroundSaDownNode.scale = new Vector2(fullScreenSaScale, fullScreenSaScale);
					this.m_backgroundSaDownNode.x = (GRoot.inst.width - this.m_backgroundSaDownNode.actualWidth) / 2;
					this.m_backgroundSaDownNode.y = (GRoot.inst.height - this.m_backgroundSaDownNode.actualHeight) / 2;

					this.m_backgroundSaUpNode.scale = new Vector2(fullScreenSaScale, fullScreenSaScale);
					this.m_backgroundSaUpNode.x = (GRoot.inst.width - this.m_backgroundSaUpNode.actualWidth) / 2;
					this.m_backgroundSaUpNode.y = (GRoot.inst.height - this.m_backgroundSaUpNode.actualHeight) / 2;
				}
				
				ReloadExploreData();
			}
		}
		
		/// <summary>
		/// Stops child actions and the visit animation, then drops every notification handler
		/// registered with this as owner before the base dispose. Otherwise a later post could
		/// reach a disposed node.
		/// </summary>
		public override void Dispose(){
			this.stopAllChildActions();
			
			StopVisitAnimation();

		    NotificationCenter.Default.RemoveRegister(this);
			base.Dispose();
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			_exploreButton = this.m_exploreButton as ExploreModeButton;
			
			_exploreButton.onClick.Add(ExploreBtnEvent);
			
			// The explore button is shown only once the "spaceShipExplore" system is unlocked.
			bool isExplore = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked("spaceShipExplore");
			
			_exploreButton.visible = isExplore;
			// Must be assigned before ExploreButtonReloadView, which calls into it.
			_selectModeNode = _exploreButton.m_selectModeNode as SelectModeNode;
			
			ExploreButtonReloadView();

			NotificationCenter.Default.Register("SelectModeResultNotification", this, 
				delegate(NotificationMessage msg) {
				SelectModeResult(msg);
			});
			
			NotificationCenter.Default.Register("ReloadData", this, 
				delegate(NotificationMessage msg) {
				UnlockSystemReload(msg);
				UpdateFaceBookLikeVisible();
			});
			
			// The monster payload is only stored here. CheckHadBonus shows it later through
			// GetMonster.
			NotificationCenter.Default.Register("MonsterAddPopupNotification", this, 
				delegate(NotificationMessage msg) {
				Dictionary<string, object> addData = msg.UserInfo.toDictionary();
				_GetMonsterData = addData;
			});
			
			NotificationCenter.Default.Register("UserLikeFacebookNotification", this, 
				delegate(NotificationMessage msg) {
				UpdateFaceBookLikeVisible();
			});
			
			NotificationCenter.Default.Register("UserGetLikeFacebookRewardNotification", this, 
				delegate(NotificationMessage msg) {
				UpdateFaceBookLikeVisible();
			});
		}

		/// <summary>
		/// The button shows only when "facebookLike" is unlocked and the reward status is neither 0
		/// nor 3.
		/// </summary>
		private void UpdateFaceBookLikeVisible()
		{
			bool isAppeared = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked("facebookLike");
			if (isAppeared) {
				int status = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetFacebookLikeRewardStatus();
				
				if (status == 3 || status == 0) {
					m_facebookLikeBtn.visible = false;
				} else {
					m_facebookLikeBtn.visible = true;
				}
			} else {
				m_facebookLikeBtn.visible = false;
			}
		}
		
		/// <summary>
		/// Needs stored data with a non-zero instanceId and an AreaMapWindow on top. If any check
		/// fails, the data is kept for a later attempt. It is cleared only after the window opens.
		/// </summary>
		private void GetMonster()
		{
			if (_GetMonsterData == null) {
				return;
			}
			
			int instanceId = _GetMonsterData.intValue("instanceId", 0);
			
			if (instanceId == 0) {
				return;
			}
			
			AreaMapWindow window = GRoot.inst.GetTopWindow() as AreaMapWindow;
			
			if (window != null) {
				MonsterInstanceData instanceData = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.GetMonsterInstanceData(instanceId);
				
				OpenBoxToMonsterWindow win = new OpenBoxToMonsterWindow(instanceData, PlayAnimationStatus.PlayGet);
				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(win);
				
				_GetMonsterData = null;
			}
		}
		
		/// <summary>
		/// Marks the "unlock" message viewed, and also "exploreUnlock" if it was not viewed yet. It
		/// then plays the lock effect and a timed sequence ending in OnUnlockBegin.
		/// </summary>
		public void PlayUnlockAnimation()
		{
			DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.ViewMessage("areaAnimation", "unlock");
			Dictionary<string, object> messageData = DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.GetMessageData("areaAnimation", "exploreUnlock", false);
			
			bool saveViewed = messageData.boolValue("viewed", false);
			
			if (!saveViewed) {
				DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.ViewMessage("areaAnimation", "exploreUnlock");
			}
			
			m_status.selectedPage = "locked";
			
			SkeletonAnimation sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_119", 2f, m_lockIcon.m_saNode);
			
			sa.setAnimationForTrack(0, "ui1", false);
			
			float fullScreenSaScale = GlobalController.Instance.FullScreenSaScale;
			
			// Centres the lock icon the same way the AreaData setter centres the backgrounds.
			if (fullScreenSaScale != 1) {
				m_lockIcon.scale = new Vector2(fullScreenSaScale, fullScreenSaScale);
				m_lockIcon.x = (GRoot.inst.width - m_lockIcon.actualWidth) / 2;
				m_lockIcon.y = (GRoot.inst.height - m_lockIcon.actualHeight) / 2;
			}
			
			// With the explore button shown, the steps are: fade 0.333 s, wait 1.167 s, shrink the
			// label 0.167 s, wait 1.333 s. The page flips to unlocked and the ship plays at about
			// 3.0 s, smoke follows at about 3.33 s, and OnUnlockBegin fires at about 6.87 s. The
			// other branch fires OnUnlockBegin at about 2.83 s. Both target this node, so DOTween
			// can find them by that target.
			if (_exploreButton.visible) {
				Sequence seq = DOTween.Sequence();
				seq.Append(m_cover.TweenFade(0, 0.33333334f)).AppendInterval(1.16666663f).Append(m_areaLabel.TweenScale(new Vector2(0, 0), 0.16666667f)).AppendInterval(1.33333337f).AppendCallback(delegate {
						this.m_status.selectedPage = "unlocked";
						
						this.m_friendBoss.visible = false;

						this._exploreButton.UpdateStatus(ExploreModeButton.NoneStatus);
						
						this._exploreButton.SpaceShipSa.clearTracks();
						TrackEntry track = this._exploreButton.SpaceShipSa.setAnimationForTrack(0, "ui7", false);
						// "ui1" is queued to loop after a delay equal to "ui7"'s duration, so the
						// ship settles into idle once "ui7" has played.
						this._exploreButton.SpaceShipSa.state.AddAnimation(0, "ui1", true, track.Animation.Duration);
					}).AppendInterval(0.333333343f).AppendCallback(delegate{
						
						SkeletonAnimation smokeSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_smoke_2");
						_exploreButton.m_spaceShipNode.AddAfterMe(smokeSa.graph);
						smokeSa.graph.xy = _exploreButton.m_spaceShipNode.xy;
						
						TrackEntry track = smokeSa.setAnimationForTrack(0, "smoke1", false);
						
						// The smoke node removes itself after one run of "smoke1".
						smokeSa.graph.runRemoveAction(track.Animation.Duration);
					}).AppendInterval(3.533333f).AppendCallback(delegate {
						if (OnUnlockBegin != null) {
							OnUnlockBegin();
						}
					}).SetTarget<Sequence>(this);
			} else {
				Sequence seq = DOTween.Sequence();
				seq.Append(m_cover.TweenFade(0, 0.33333334f)).AppendInterval(1.16666663f).Append(m_areaLabel.TweenScale(new Vector2(0, 0), 0.16666667f)).AppendInterval(1.16666663f).AppendCallback(delegate {
						this.m_status.selectedPage = "unlocked";
						if (OnUnlockBegin != null) {
							OnUnlockBegin();
						}
					}).SetTarget<Sequence>(this);
			}
		}
		
		/// <summary>
		/// Flips to unlocked after 0.5 s and adds smoke at about 0.83 s. OnUnlockEnd is raised once
		/// "ui7" has finished, through a second sequence. The "exploreUnlock" message is marked
		/// viewed at call time, not when the animation ends.
		/// </summary>
		public void PlayUnlockExploreAnimation()
		{
			m_status.selectedPage = "locked";
			
			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(0.5f).AppendCallback(delegate {
					this.m_status.selectedPage = "unlocked";
					
					this._exploreButton.UpdateStatus(ExploreModeButton.NoneStatus);
					
					this._exploreButton.SpaceShipSa.clearTracks();
					TrackEntry track = this._exploreButton.SpaceShipSa.setAnimationForTrack(0, "ui7", false);
					this._exploreButton.SpaceShipSa.state.AddAnimation(0, "ui1", true, track.Animation.Duration);
					
					Sequence closeSeq = DOTween.Sequence();
					closeSeq.SetTarget(this);
					closeSeq.AppendInterval(track.Animation.Duration);
					closeSeq.AppendCallback(AreaMapUnlockCloseEvent).SetTarget(this);
					
				}).AppendInterval(0.33333334f).AppendCallback(delegate{
					
					SkeletonAnimation smokeSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_smoke_2");
					_exploreButton.m_spaceShipNode.AddAfterMe(smokeSa.graph);
					smokeSa.graph.xy = _exploreButton.m_spaceShipNode.xy;
					TrackEntry track = smokeSa.setAnimationForTrack(0, "smoke1", false);
					
					smokeSa.graph.runRemoveAction(track.Animation.Duration);
				}).SetTarget<Sequence>(this);
			
			DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.ViewMessage("areaAnimation", "exploreUnlock");
		}
		
		/// <summary>
		/// Links the unlock popup to this node and area. OnUnlockEnd is raised when the popup
		/// leaves the stage.
		/// </summary>
		public void AreaMapUnlockInit(AreaUnlockPopupNode node)
		{
			node.AreaMapNode = this;
			node.AreaData = _areaData;
			
			node.onRemovedFromStage.Add(AreaMapUnlockCloseEvent);
		}
		
		public void PlayAreaMapUnlockCloseEvent()
		{
			AreaMapUnlockCloseEvent();
		}
		
		/// <summary>
		/// Only "flightShoot" has an effect; any other mode string is ignored.
		/// </summary>
		private void AreaMapUnlockMode(string mode)
		{
			if (mode.Equals("flightShoot")) {
				this.m_friendBoss.visible = true;

				FriendBossModeNode friendBoss = this.m_friendBoss as FriendBossModeNode;
				friendBoss.PlayUnlockAnimation();
			}
		}
		
		private void AreaMapUnlockModeStar(string mode)
		{
			if (mode.Equals("flightShoot")) {
				FriendBossModeNode friendBoss = this.m_friendBoss as FriendBossModeNode;
				friendBoss.PlayStarAnimation();
			}
		}
		
		private void AreaMapUnlockCloseEvent()
		{
			if (OnUnlockEnd != null) {
				OnUnlockEnd();
			}
		}
		
		/// <summary>
		/// Records the friend-boss visibility before reloading with UnlockAnimated cleared. If the
		/// node was hidden and is now visible, the friend boss's unlock animation plays.
		/// </summary>
		public void AreaMapUnlockReloadModelView()
		{
			bool isFriendBossVisible = this.m_friendBoss.visible;
			UnlockAnimated = false;
			ReloadExploreData();
			ExploreCompleteToStandby();
			
			Common.SetBoolToUserDefaults(false, "FacebookAreaLikeButtonAnimation");
			
			if (!isFriendBossVisible && this.m_friendBoss.visible) {//解锁动画
				FriendBossModeNode friendBoss = this.m_friendBoss as FriendBossModeNode;
				friendBoss.PlayUnlockAnimation();
			}
		}
		
		//探险模式界面刷新
		private void ExploreButtonReloadView()
		{
			_selectModeNode.ReloadData();
			
			_exploreButton.UpdateStatus(ExploreModeButton.StandbyStatus);
		}
		
		//主区域模式界面刷新
		private void ReloadExploreData()
		{
			Dictionary<string, object> areaConfig = _areaData.Config;
			
			// Each cost entry overwrites the same two labels, so with several entries the last
			// one's count is shown.
			List<object> costs = areaConfig["cost"].toList();
			
			foreach (object cost in costs) {
				Dictionary<string, object> object_cost = cost.toDictionary();
				
				_exploreButton.m_exploreCostNode.m_countLabel.text = string.Format("X{0}", object_cost.stringValue("count"));
				_exploreButton.m_costNode.m_countLabel.text = string.Format("-{0}", object_cost.stringValue("count"));
			}
			
			if (UnlockAnimated) {
				this.m_friendBoss.visible = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked("friendBoss");
			} else {
				// Any status other than Locked shows the friend boss.
				this.m_friendBoss.visible = _areaData.HasUnlockMode("friendBoss") != UnlockStatus.Locked;
			}
			
			FriendBossModeButton friendBoss = this.m_friendBoss.m_top as FriendBossModeButton;
			friendBoss.Reload();
		}
		
		//Explore点击事件 自动Explore 过程中点击不起作用
		public void ExploreBtnEvent()
		{
			//连续探索，点击直接返回
			if (DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.IsAutoExplore) {
				return;
			}
			
			// Taps are also ignored while the top AreaMapWindow is playing its auto-explore
			// unlock.
			AreaMapWindow window = GRoot.inst.GetTopWindow() as AreaMapWindow;
			
			if (window != null && window.IsUnlockAutoExplorePlaying) {
				return;
			}
			
			DoExploreEvent();
		}
		
		//Explore -> 动画 -> do表示发送请求
		public void DoExploreEvent()
		{
			NotificationCenter.Default.Post("GuideStepInTouchShipExploreNotification", null, null);
			
			StopUpdateResource();
			
			ServerErrorCode code = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.SelectMode();
			
			// Energy shortage sets both scenes to "freeEnergy", queues two popup options and
			// triggers them.
			if (code == ServerErrorCode.ENERGY_NOT_ENOUGH) {
				RecoverUpdateResource();
				
				DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.BindScene = "freeEnergy";
				DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.InviteScene = "freeEnergy";
				
				DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.IsAutoExplore = false;

				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.AddMapOption(PopupMapOption.FreeGift);

				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.AddMapOption(PopupMapOption.EnergyPack);

				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.TriggerMapOption();
				return;
			} else if (code != ServerErrorCode.NoError) {
				RecoverUpdateResource();
				DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.IsAutoExplore = false;
				
				AlertWindow window = new AlertWindow(null, Common.LocalizedStringForKey(code.toString()), AlertWindowStatus.OkTitle);
				
				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
				return;
			}
			
			// Starts a new round: the old result is dropped, the button is locked until
			// PlayEnergyStandbyAnimation, and CostEnergyAnimationEnd continues the chain.
			_resultsData = null;
			_resultsIsTrue = true;
			_shipMoveing = true;

			_exploreButton.touchable = false;
			_exploreButton.UpdateStatus(ExploreModeButton.MoveStatus);

			_exploreButton.SpaceShipSa.setAnimationForTrack(0, "ui2", false);
			_exploreButton.PlayCostEnergyAnimation(delegate {
					CostEnergyAnimationEnd();
				});
			NotificationCenter.Default.Post("ExploreStartAnimationNotification", null, null);
		}
		
		//停止右下角计时器刷新
		private void StopUpdateResource()
		{
			AreaMapWindow window = DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.GetPopupWindow<AreaMapWindow>("AreaMapPopupNode");
			
			if (window != null) {
				window.StopUpdateResource();
			}
		}
		//恢复右下角计时器刷新
		public void RecoverUpdateResource()
		{
			AreaMapWindow window = DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.GetPopupWindow<AreaMapWindow>("AreaMapPopupNode");
			
			if (window != null) {
				window.RecoverUpdateResource();
			}
		}

		/// <summary>
		/// Ignored once the node has no parent. A null payload is treated as failure: the explore
		/// state is reset and the pending animation steps are stopped through _resultsIsTrue.
		/// </summary>
		private void SelectModeResult(NotificationMessage msg)
		{
			//节点消失
			if (parent == null) {
				return;
			}
			
			_resultsData = msg.UserInfo.toDictionary();
			if (_resultsData == null) {
				//处理失败情况
				_resultsIsTrue = false;

				ExploreButtonReloadView();
				_exploreButton.PlayShowEnergrAnimation(delegate {
					PlayEnergyStandbyAnimation();
				});
				
				RecoverUpdateResource();
				
				NotificationCenter.Default.Post("ResourcesRefreshGuideCheckNotification", null, null);
				
				return;
			}
			
			// The result stays in _resultsData; PlayExploreAnimationEnd will call
			// HandlerResultsData.
			if (_shipMoveing) {
				//处理数据变成探索完成状态
				return;
			}
			
			HandlerResultsData();
		}

		private void UnlockSystemReload(NotificationMessage msg)
		{
			if (parent == null) {
				return;
			}
			ReloadExploreData();
		}

		/// <summary>
		/// Does nothing without a result or while the select node is skipping. A "reward" mode
		/// passes its first reward dictionary on; any other mode passes {"key": mode}, for example
		/// {"key": "surprise"}.
		/// </summary>
		private void HandlerResultsData()
		{
			if (_resultsData == null) {
				return;
			}
			
			if (_selectModeNode.PlayAnimationStatus == SelectModeAnimation.playskiping) {
				return;
			}
			
			string mode = _resultsData["mode"].toString();
			if (mode.Equals("reward")) {
				List<object> reward = _resultsData.listValue(mode);
				_selectModeNode.StopLoopSelect(reward[0].toDictionary());
			} else {
				Dictionary<string, object> key = new Dictionary<string, object>() {
					{
						"key",
						mode
					}
				};
				this._selectModeNode.StopLoopSelect(key);
			}
		}

		public void PopupShowBattleHandlerData()
		{
			PopupShowBattle();
			
			ExploreCompleteToStandby();
		}
		
		/// <summary>
		/// Reads the stage from _resultsData[mode] into the battle handler. "surprise" also sets
		/// the opponent and opens the attack window; "spaceShipDash" opens the dash window. Other
		/// modes set the data without opening a window. The result is then cleared and the timer
		/// restarted.
		/// </summary>
		private void PopupShowBattle()
		{
			if (_resultsData != null) {//处理探索结果
				string mode = _resultsData["mode"].toString();
				
				Dictionary<string, object> dataValue = _resultsData.dictionaryValue(mode);
				
				Dictionary<string, object> stage = dataValue.dictionaryValue("stage");
				
				DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageId = stage.intValue("stageId");
				DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType = mode;
				DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageInfoData = stage;

				if (mode.Equals("surprise")) {
					DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.opponentData = dataValue.dictionaryValue("opponent");
				} else {
					DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.opponentData = null;
				}
				
				if (mode == "surprise") {
					PVPShipAttackWindow window = new PVPShipAttackWindow(mode, DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.opponentData);
					
					DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
				} else if (mode == "spaceShipDash") {
					ShipDashWindow window = new ShipDashWindow();
					
					DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
				}

				_resultsData = null;
				
				RecoverUpdateResource();
			}
		}

		//动画 扣除体力结束
		private void CostEnergyAnimationEnd()
		{
			if (!_resultsIsTrue) {
				return;
			}
			
			PlayExploreAnimation();
			
			_selectModeNode.PlayMoveAnimation();
		}

		/// <summary>
		/// Plays "ui3" and continues in PlayExploreAnimationEnd.
		/// </summary>
		private void PlayExploreAnimation()
		{
			if (!_resultsIsTrue) {
				return;
			}
			_exploreButton.SpaceShipSa.setAnimationForTrack(0, "ui3", false);
			_exploreButton.PlayExploreAnimation(delegate {
					PlayExploreAnimationEnd();
				});
		}
		
		//动画 飞船飞向探测结果结束
		private void PlayExploreAnimationEnd()
		{
			if (!_resultsIsTrue) {
				return;
			}

			this._shipMoveing = false;
			// The ship loops "ui4" when a result is already waiting and "ui1" when none has
			// arrived.
			if (_resultsData == null) {
				_exploreButton.SpaceShipSa.setAnimationForTrack(0, "ui1", true);
			} else {
				_exploreButton.SpaceShipSa.setAnimationForTrack(0, "ui4", true);
			}
			
			HandlerResultsData();
		}
		
		/// <summary>
		/// With one reward, an "itemShield" key posts the shield notification. With more than one,
		/// only the second entry is used: a monster goes through GetMonster, and anything else
		/// opens a reward window for that one entry. An empty or missing list does nothing.
		/// </summary>
		public void CheckHadBonus()
		{
			if (_resultsData == null) {
				return;
			}
			
			List<object> reward = _resultsData.listValue("reward");
			
			if (reward != null) {
				if (reward.Count == 1) {
					Dictionary<string, object> bonusData = reward[0].toDictionary();
					
					if (bonusData != null) {
						string key = bonusData.stringValue("key");
						if (key.Equals("itemShield")) {//从探索结果中飞出盾牌
							NotificationCenter.Default.Post("ExploreGetShieldsCheckNotification", null, null);
						}
					}
					Common.Log("获得 " + JsonParse.SerializeObject(bonusData));
				} else if (reward.Count > 1) {
					Dictionary<string, object> reward_2 = reward[1].toDictionary();

					if (reward_2 == null) {
						return;
					}
					
					Common.Log("获得 " + JsonParse.SerializeObject(reward_2));
					
					string objectId = reward_2.stringValue("key");
					
					Dictionary<string, object> objectUIConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(objectId);
					
					string objectType = objectUIConfig.stringValue("type");
					//有可能是怪物
					if (objectType.Equals("monster")) {
						GetMonster();
					} else {
						//否则弹出奖励界面
						Dictionary<string, object> titleRewards = new Dictionary<string, object>();
						titleRewards.Add("title", Common.LocalizedStringForKey("获得"));
						titleRewards.Add("rewards", new List<object>() { reward_2 });
						
						RewardWindow window = new RewardWindow(new List<object>() { titleRewards }, true);
						window.IsExplore = true;
						DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
					}
				}
			}
		}
		
		/// <summary>
		/// Resets the select view, drops the result and returns to standby once the energy
		/// animation ends.
		/// </summary>
		public void ExploreCompleteToStandby()
		{
			ExploreButtonReloadView();
			_resultsData = null;
			_exploreButton.PlayShowEnergrAnimation(delegate {
					PlayEnergyStandbyAnimation();
				});
		}
		
		private void PlayEnergyStandbyAnimation()
		{
			_exploreButton.SpaceShipSa.setAnimationForTrack(0, "ui1", true);
			// A button already in PveStandbyStatus keeps that status; any other status becomes
			// StandbyStatus. Touch is re-enabled here after DoExploreEvent disabled it.
			if (!_exploreButton._status.Equals(ExploreModeButton.PveStandbyStatus)) {
				_exploreButton.UpdateStatus(ExploreModeButton.StandbyStatus);
			}
			_exploreButton.touchable = true;
			
			NotificationCenter.Default.Post("ExploreFinishStandbyAnimationNotification", null, null);
		}
		
		/// <summary>
		/// Acts only while the select node is playing or stopping. For "reward", the data holds the
		/// first reward entry under "data".
		/// </summary>
		public void MaskSkinEvent()
		{
			if (_resultsData != null) {
				
				if (_selectModeNode.PlayAnimationStatus == SelectModeAnimation.playing || _selectModeNode.PlayAnimationStatus == SelectModeAnimation.stoping) {
					
					string mode = _resultsData["mode"].toString();
					if (mode.Equals("reward")) {
						List<object> reward = _resultsData.listValue(mode);
						Dictionary<string, object> rewardData = new Dictionary<string, object>() { { "key", mode }, { "data", reward[0].toDictionary() } };
						
						_selectModeNode.MaskSkinEvent(rewardData);
					} else {
						Dictionary<string, object> rewardData = new Dictionary<string, object>() { { "key", mode } };
						_selectModeNode.MaskSkinEvent(rewardData);
					}
				}
			}
		}
		
		/// <summary>
		/// Refreshes visibility first, then starts the button's animation.
		/// </summary>
		public void FacebookLikeButtonAnimation()
		{
			UpdateFaceBookLikeVisible();
			
			FacebookAreaLikeButton button = this.m_facebookLikeBtn as FacebookAreaLikeButton;
			
			button.StartAnimation();
		}
	}
}
