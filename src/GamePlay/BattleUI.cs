/*
 * Drives the battle screen overlay. Most public methods first record a UI operation through
 * ProtocolUtils.Instance under a numeric code, then forward the same call to a child of uiNode:
 * the event node, the event reward node, the fuel node or the friend blood node. initUI builds the
 * BattleUINode, the SkillBox, an optional wave label and a pool of three gold pickup effects.
 * update, battleBegin and cleanUI forward to uiNode and skillBox. Spine effects come from the
 * BattleScene cache and are attached to uiNode or uiExtraNode, while the settings and back buttons
 * pause or stop the battle through the BattleNode behind baseNode.
 */
using System;
using System.Collections.Generic;
using System.Linq;



using UnityEngine;
using FairyGUI;
using Spine.Unity;
using QuavoLin.NotificationCenter;
using DG.Tweening;
using AttackUI;



using GamePlay;

using Facebook.Unity;

namespace GamePlay
{
	public class BattleUI : BaseUI
	{
		/// <summary>
		/// backBtnEvent refuses to open the exit alert while this object's result is false.
		/// </summary>
		public global::BoolObject canStopGame = new BoolObject(true);
		/// <summary>
		/// Created in initUI; update, battleBegin and cleanUI call it without a null check, so they
		/// must only run after initUI.
		/// </summary>
		public SkillBox skillBox{ get; private set; }
		public GTextField waveLabel;
		public FairyGUI.GButton controlBtn{ get ; private set;}

		public AttackUI.BattleUINode uiNode{get ; private set;}
		/// <summary>
		/// Pool of three eft_ui_15 animations built in initUI; a graph that is visible counts as in
		/// use, and only a hidden one is picked for a new pickup effect.
		/// </summary>
		public List<Spine.Unity.SkeletonAnimation> _goldEffects;
		/// <summary>
		/// The exit confirmation currently shown, or null; while non-null, backBtnEvent will not
		/// open another one, and stop hides it.
		/// </summary>
		AlertWindow _alertNode;
		public BattleUI():base()
		{

		}

		/// <summary>
		/// Takes a cached animation and parents its graph to uiNode before converting the point,
		/// because the conversion uses graph.parent; sortingOrder 1 and the shared Spine scale are
		/// applied the same way for every caller.
		/// </summary>
		public Spine.Unity.SkeletonAnimation getSkeletonAnmation(string name , Vector3 vector)
		{
			BattleScene scene = baseScene as BattleScene;
			Spine.Unity.SkeletonAnimation anim = scene.cacheMgr.getSkeletonAnimationGGraph(name,false);
			FairyGUI.GGraph graph = anim.graph;
			uiNode.AddChild(graph);
			graph.sortingOrder = 1;
			graph.scale = CacheUtils.SpineScale;
			graph.position = FairyGUIConvert.convertToNodeSpace(graph.parent, vector);
			return anim;
		}

		/// <summary>
		/// Picks the banner clip from the event type and the language: Normal gives ui3 or ui4,
		/// Boss gives ui1 or ui2. Any other type returns before anything is played or recorded, and
		/// unlike the other methods the operation (code 13) is recorded after the animation starts.
		/// </summary>
		public void eventStartAnimation(byte type)
		{
			string animName = null;
			if(type == EventScene.Normal)
			{
				animName = Common.IsChineseLanguage() ? "ui3" : "ui4";
			}
			else if(type == EventScene.Boss)
			{
				animName = Common.IsChineseLanguage() ? "ui1" : "ui2";
			}

			if(animName == null)
			{
				return;
			}

			BattleScene scene = baseScene as BattleScene;
			Spine.Unity.SkeletonAnimation anim = scene.cacheMgr.getSkeletonAnimationGGraph("eft_ui_118", false);
			uiExtraNode.AddChild(anim.graph);
			anim.graph.position = new Vector2(GRoot.inst.width * 0.5f, GRoot.inst.height * 0.5f);
			anim.graph.scale = CacheUtils.SpineScale;
			anim.runRemoveActionByAnimationWithGraph(animName);

			ProtocolUtils.Instance.addUIOperatorByte(13, type);
		}

		public void initEvent(byte type, float delay, byte color = 0)
		{
			ProtocolUtils.Instance.addUIOperatorInitEvent(type, delay, color);
			// The cast assumes m_eventNode is an EventNode; any other type throws
			// InvalidCastException. The event reward and fuel wrappers below rely on the same kind
			// of cast.
			AttackUI.EventNode eventNode = (AttackUI.EventNode)uiNode.m_eventNode;
			eventNode.initEvent(type, delay, color);
		}

		public void resetEvent()
		{
			ProtocolUtils.Instance.addUIOperator(12);
			AttackUI.EventNode eventNode = (AttackUI.EventNode)uiNode.m_eventNode;
			eventNode.resetEvent();
		}

		public void eventRewardStartByEvent(byte eventType, ExtendList<BattleRewardRewardObject> objs)
		{
			ProtocolUtils.Instance.addUIOperatorEventRewardStartByEvent(eventType, objs);
			AttackUI.EventRewardNode rewardNode = (AttackUI.EventRewardNode)uiNode.m_eventRewardNode;
			rewardNode.startByEvent(eventType, objs);
		}

		public void eventRewardChangeByEvent(float percentage)
		{
			ProtocolUtils.Instance.addUIOperatorFloat(15, percentage);
			AttackUI.EventRewardNode rewardNode = (AttackUI.EventRewardNode)uiNode.m_eventRewardNode;
			rewardNode.changeByEvent(percentage);
		}

		public void eventRewardStopByEvent()
		{
			ProtocolUtils.Instance.addUIOperator(16);
			AttackUI.EventRewardNode rewardNode = (AttackUI.EventRewardNode)uiNode.m_eventRewardNode;
			rewardNode.stopByEvent();
		}

		public void eventRewardReward(byte id, float count = 0)
		{
			ProtocolUtils.Instance.addUIOperatorEventRewardReward(id, count);
			AttackUI.EventRewardNode rewardNode = (AttackUI.EventRewardNode)uiNode.m_eventRewardNode;
			rewardNode.reward(id, count);
		}

		public void eventRewardStart()
		{
			ProtocolUtils.Instance.addUIOperator(18);
			AttackUI.EventRewardNode rewardNode = (AttackUI.EventRewardNode)uiNode.m_eventRewardNode;
			rewardNode.start(string.Empty, 1f);
		}

		public void eventRewardStop()
		{
			ProtocolUtils.Instance.addUIOperator(19);
			AttackUI.EventRewardNode rewardNode = (AttackUI.EventRewardNode)uiNode.m_eventRewardNode;
			rewardNode.stop();
		}

		public void eventRewardChange(float percent)
		{
			ProtocolUtils.Instance.addUIOperatorFloat(20, percent);
			AttackUI.EventRewardNode rewardNode = (AttackUI.EventRewardNode)uiNode.m_eventRewardNode;
			rewardNode.change(percent);
		}

		public void friendNodeShowAnimation(bool visible = true)
		{
			ProtocolUtils.Instance.addUIOperatorBool(22, visible);
			uiNode.m_friendBloodNode.visible = visible;
		}

		public void friendNodeUpdatePercentage(float percentage)
		{
			// The percentage is recorded as a short through toProShort with a factor of 100, while
			// the node receives the raw float; recording happens even when the node is hidden and
			// its percent is left unchanged.
			ProtocolUtils.Instance.addUIOperatorShort(23, ProtocolConvert.toProShort(percentage, 100f));
			AttackUI.FriendBloodNode bloodNode = (AttackUI.FriendBloodNode)uiNode.m_friendBloodNode;
			if(bloodNode.visible)
			{
				bloodNode.percent = percentage;
			}
		}

		/// <summary>
		/// Not recorded through ProtocolUtils. It always updates the stage number and title, and
		/// only when reward is true does it let the tips node pick up prevStage and play eft_ui_91
		/// "ui1" inside the tips effect node.
		/// </summary>
		public void friendNodeUpdateStage(int prevStage, int stage, bool reward)
		{
			AttackUI.FriendBloodNode bloodNode = (AttackUI.FriendBloodNode)uiNode.m_friendBloodNode;
			bloodNode.stage = stage;
			bloodNode.m_titleLabel.text = string.Format(Common.LocalizedStringForKey("第 {0} 阶段"), stage);

			if(reward)
			{
				AttackUI.FriendTipsNode tipsNode = (AttackUI.FriendTipsNode)uiNode.m_friendTipsNode;
				tipsNode.pickUp(prevStage);

				BattleScene scene = baseScene as BattleScene;
				Spine.Unity.SkeletonAnimation anim = scene.cacheMgr.getSkeletonAnimationGGraph("eft_ui_91", false);
				tipsNode.m_effectNode.AddChild(anim.graph);
				anim.graph.scale = CacheUtils.SpineScale;
				anim.runRemoveActionByAnimationWithGraph("ui1");
			}
		}

		public void initFuel(AttackUI.FuelNodeType type, float fuel, float animePercent = 1f)
		{
			ProtocolUtils.Instance.addUIOperatorInitFuel((int)type, fuel, animePercent);
			AttackUI.FuelNode fuelNode = (AttackUI.FuelNode)uiNode.m_fuleNode;
			fuelNode.initFuel(type, fuel, animePercent);
		}

		public void updatePercent(AttackUI.FuelNodeType type, float percent)
		{
			ProtocolUtils.Instance.addUIOperatorUpdateFuel((int)type, percent);
			AttackUI.FuelNode fuelNode = (AttackUI.FuelNode)uiNode.m_fuleNode;
			fuelNode.updatePercent(type, percent);
		}

		public void runFullAnimeAction()
		{
			ProtocolUtils.Instance.addUIOperator(10);
			AttackUI.FuelNode fuelNode = (AttackUI.FuelNode)uiNode.m_fuleNode;
			fuelNode.runFullAnimeAction();
		}

		/// <summary>
		/// Neither light animation call is recorded, unlike the other fuel calls.
		/// </summary>
		public void startFuelLightAnimate()
		{
			AttackUI.FuelNode fuelNode = (AttackUI.FuelNode)uiNode.m_fuleNode;
			fuelNode.startLightAnimate();
		}

		public void stopFuelLightAnimate()
		{
			AttackUI.FuelNode fuelNode = (AttackUI.FuelNode)uiNode.m_fuleNode;
			fuelNode.stopLightAnimate();
		}

		/// <summary>
		/// Code 3 is recorded even when the panel is already visible. Panel visibility acts as a
		/// once-only guard, so if shipStartAnimation already showed the panel, the move-in and full
		/// fuel animation are skipped here.
		/// </summary>
		public void heroStartAnimation()
		{
			ProtocolUtils.Instance.addUIOperator(3);
			if(_uiPanel.ui.visible)
			{
				return;
			}

			_uiPanel.ui.visible = true;
			uiNode.runMoveInAction();

			AttackUI.FuelNode fuelNode = (AttackUI.FuelNode)uiNode.m_fuleNode;
			fuelNode.runFullAnimeAction();
		}

		public void heroAttackedEffect(bool anime = true)
		{
			ProtocolUtils.Instance.addUIOperator(4);
			if(anime)
			{
				BattleScene scene = baseScene as BattleScene;
				Spine.Unity.SkeletonAnimation anim = scene.cacheMgr.getSkeletonAnimationGGraph("eft_resource_14", false);
				uiExtraNode.AddChild(anim.graph);
				// Anchors the hit effect at the bottom-left corner of the screen.
				anim.graph.position = new Vector2(0f, GRoot.inst.height);
				anim.graph.scale = CacheUtils.SpineScale;
				anim.runRemoveActionByAnimationWithGraph("resource1");
			}

			// The shake runs whether or not the effect animation was requested.
			INodeAction.runBulletWeakShakeAction(baseNode);
		}

		public void heroNodeUpdateAnimation(int index, bool isRelay)
		{
			// The index is narrowed to a byte for recording, while refreshHeroNode still gets the
			// full int.
			ProtocolUtils.Instance.addUIOperatorByte(5, ProtocolConvert.toProByte(index));
			uiNode.refreshHeroNode(index, isRelay);
		}

		public void runPickupGoldAnimation()
		{
			ProtocolUtils.Instance.addUIOperator(6);
			runPickupResourceAnimation(uiNode.m_goldNode.m_icon);

			Spine.Unity.SkeletonAnimation freeEffect = null;
			// Takes the first hidden pooled effect. If all three are visible, no effect plays,
			// though the icon bounce above still runs.
			foreach(var anim in _goldEffects)
			{
				if(anim.graph.visible)
				{
					continue;
				}
				freeEffect = anim;
				break;
			}

			if(freeEffect != null)
			{
				freeEffect.graph.visible = true;
				Spine.TrackEntry entry = freeEffect.setAnimationForTrack(0, "ui1", false, 0f);
				// The clip's duration is passed to the show action; the graph only returns to the
				// pool once its visible flag is false again.
				FairyGUIAction.runShowActionByDuration(freeEffect.graph, entry.Animation.Duration, false);
			}
		}

		public void runPickupScoreAnimation()
		{
		}

		/// <summary>
		/// Stops any earlier Animate-tagged tween on the component and resets its scale to 1 first,
		/// so quick repeated pickups restart the pulse instead of stacking growth. The pulse goes 1
		/// to 1.2 to 1 in two steps of about 0.067 s each, about 0.133 s in total.
		/// </summary>
		void runPickupResourceAnimation(GObject component)
		{
			FairyGUIAction.stopActionByTag(component, CommonDefine.Animate, false);

			Vector2 normalScale = new Vector2(1f, 1f);
			Vector2 bigScale = new Vector2(1.2f, 1.2f);
			component.scale = normalScale;

			Sequence sequence = DOTween.Sequence();
			sequence.target = component;
			sequence.id = CommonDefine.Animate;
			sequence.Append(component.TweenScale(bigScale, 0.06666667f));
			sequence.Append(component.TweenScale(normalScale, 0.06666667f));
		}

		/// <summary>
		/// Not recorded. Places eft_ui_136 at 50% of the view width and 5% of its height and plays
		/// "ui" plus id; for example, id 2 plays "ui2".
		/// </summary>
		public void runSpeedUpScoreAnimation(byte id)
		{
			Vector3 viewSize = Director.Instance.viewSize;
			Spine.Unity.SkeletonAnimation anim = getSkeletonAnmation("eft_ui_136", new Vector3(viewSize.x * 0.5f, viewSize.y * 0.05f));
			INodeAction.runRemoveAction(anim, anim.setAnimation("ui" + id, false, 0, 0f));
		}

		/// <summary>
		/// Code 1 is recorded before the visibility guard, so a repeated call is still recorded but
		/// does nothing else. uiExtraNode zooms from 1.8 to 1 over about 0.83 s, pivoted on the
		/// battle start point so the zoom settles there.
		/// </summary>
		public void shipStartAnimation()
		{
			ProtocolUtils.Instance.addUIOperator(1);

			GComponent com = _uiPanel.ui;
			if(com.visible)
			{
				return;
			}
			com.visible = true;

			float duration = 0.8333333f;

			com = uiExtraNode;
			com.scale = new Vector2(1.8f, 1.8f);
			com.TweenScale(new Vector2(1f, 1f), duration);

			Vector2 size = uiNode.size;
			BattleData battleData = baseNode.baseData as BattleData;
			Vector2 startPos = FairyGUIConvert.convertToNodeSpace(com.parent, baseNode.convertToWorldSpace(battleData.startPoint));

			// The pivot is the start point as a fraction of uiNode's size; for example, startPos
			// (540, 960) with size (1080, 1920) gives pivot (0.5, 0.5). The size is set to
			// uiNode's size so that fraction lands on the start point, and positioning by the
			// anchored pivot keeps that point fixed during the zoom.
			com.SetPivot(startPos.x / size.x, startPos.y / size.y, true);
			com.SetSize(uiNode.size.x, uiNode.size.y, true);
			com.position = startPos;

			// After 1 s, which is longer than the 0.83 s zoom, the pivot, size and position of
			// uiExtraNode return to zero.
			Sequence sequence = DOTween.Sequence();
			sequence.target = this;
			sequence.AppendInterval(1f);
			sequence.OnComplete(()=>{
				com.SetPivot(0f, 0f, true);
				com.SetSize(0f, 0f, true);
				com.position = Vector3.zero;
			});
		}

		public void shipStopAnimation()
		{
			ProtocolUtils.Instance.addUIOperator(2);
			FairyGUIAction.runShowActionByDuration(_uiPanel.ui, 0.16666667f, false);
			uiNode.runMoveOutAction();
		}

		static QuavoLin.NotificationCenter.NotificationDelegate syncConnectDelegate;

		static QuavoLin.NotificationCenter.NotificationDelegate syncDisconnectDelegate;

		/// <summary>
		/// The connect and disconnect registrations are tied to this object, so cleanUI's
		/// RemoveRegister(this) removes them. uiNode and skillBox are only assigned here, so every
		/// other method that touches them depends on this having run.
		/// </summary>
		public override void initUI()
		{
			base.initUI();

			_goldEffects = new List<Spine.Unity.SkeletonAnimation>();

			NotificationCenter.Default.Register(GCSync.GCSyncConnectNotification, this, (msg)=>{
			});

			NotificationCenter.Default.Register(GCSync.GCSyncDisconnectNotification, this, (msg)=>{
			});

			// Hidden until shipStartAnimation or heroStartAnimation runs; both treat this flag as
			// their "already started" check.
			_uiPanel.ui.visible = false;

			BattleUINode battleUI = AttackUI.UI_BattleUINode.CreateInstance() as AttackUI.BattleUINode;
			battleUI.MakeFullScreen();
			uiExtraNode.AddChild(battleUI);



			Vector2 trueRightTop = new Vector2(Director.Instance.viewSize.x , 0);
			trueRightTop= FairyGUIConvert.convertToNodeSpace(uiExtraNode, trueRightTop);

			controlBtn = battleUI.m_settingButton;

			controlBtn.onClick.Add(this.controlBtnEvent);

			uiNode = battleUI;
			uiNode.baseNode = this.baseNode;
			uiNode.initUI();

			skillBox = new SkillBox();
			skillBox.baseNode = this.baseNode;
			skillBox.initUI();

			// In UISkillMode the skill box is only hidden; it is still created, updated and
			// cleaned like in other modes.
			if(Director.Instance.operateMode == OperateMode.UISkillMode)
			{
				skillBox.visible = false;
			}

			Vector3 screenSize = Director.Instance.viewSize;

			// The wave label exists only when the WaveDisplay option bit is set, so waveLabel stays null
			// otherwise and callers must check it.
			Boolean isDebug = ((int)BattleDataHandler.Instance.option & (int)BattleOption.WaveDisplay) > 0;
			if(isDebug)
			{
				GTextField label = new GTextField();
				label.singleLine = true;
				label.textFormat.size = 40;
				label.color = Color.green;
				label.text = "wave:0";

				this.uiExtraNode.AddChild(label);

				label.position = FairyGUIConvert.convertToNodeSpace(this.uiExtraNode, new Vector3{x = screenSize.x * 0.7f , y= screenSize.y* 0.95f});

				this.waveLabel = label;
			}

			BattleScene scene = baseScene as BattleScene;
			// Builds the gold pickup pool: three effects, each centred in the gold node at scale 2
			// and hidden until runPickupGoldAnimation claims one.
			for(int i = 0 ; i < 3 ; ++ i)
			{
				Spine.Unity.SkeletonAnimation anim = scene.cacheMgr.getSkeletonAnimationGGraph("eft_ui_15" , false);
				FairyGUI.GGraph graph = anim.graph;
				uiNode.m_goldNode.m_node.AddChild(graph);
				graph.scale = new Vector2{x = 2 , y = 2};
				graph.visible =false;

				graph.position = new Vector2{x = uiNode.m_goldNode.m_node.width * 0.5f , y = uiNode.m_goldNode.m_node.height *0.5f};
				_goldEffects.Add(anim);
			}
		}
		
		/// <summary>
		/// Calls both children without null checks, so initUI must have run first.
		/// </summary>
		public override void update(float dt)
		{
			skillBox.update(dt);
			uiNode.update(dt);
		}

		/// <summary>
		/// Hides an exit alert that is still open and drops the reference, so a later backBtnEvent
		/// can show a new one.
		/// </summary>
		public void stop()
		{
			if(_alertNode != null)
			{
				_alertNode.Hide();
				_alertNode = null;
			}	
		}

		public override void battleBegin()
		{
			uiNode.battleBegin();
			skillBox.battleBegin();
		}

		/// <summary>
		/// The button is made untouchable and the game paused before the settings window opens,
		/// which prevents a second tap from opening another window.
		/// </summary>
		void controlBtnEvent()
		{
			this.controlBtn.touchable = false;
			baseNode.pauseGame();

			BattleSettingWindow window = new BattleSettingWindow(this);

			PopupDataHandler.Instance.ShowWindow(window);
		}

		/// <summary>
		/// Shows the exit confirmation only when stopping is allowed, the battle is not over, the
		/// game is not paused and no alert is already open. Multi-touch is disabled while the alert
		/// is up; both callbacks restore it and clear _alertNode, and only the second one also ends
		/// the battle through StopGame.
		/// </summary>
		public void backBtnEvent()
		{
			BattleNode node = baseNode as BattleNode;

			if(! canStopGame.result || node.getBattleOver() || node.paused || _alertNode != null)
			{
				return;
			}

			string AlertText = Common.LocalizedStringForKey("确定退出?");
			string AlertMessageText = Common.LocalizedStringForKey("完成战斗能得到更多的奖励!");
			BattleData battleData = node.baseData as BattleData;

			AlertWindow alert = new AlertWindow(AlertText , 
				AlertMessageText , 
				AlertWindowStatus.Confirm,
				()=>{
				GlobalController.Instance.SetMultiTouchEnabled(true);
				this._alertNode = null;
			},
				()=>{
				GlobalController.Instance.SetMultiTouchEnabled(true);
				this._alertNode = null;
				this.StopGame();
			});

			GlobalController.Instance.SetMultiTouchEnabled(false);

			alert.BackgroundAlpha = 0.6f;
			alert.HadGaussianBlur = false;
			PopupDataHandler.Instance.ShowWindow(alert);
			alert.CancelButton.text = Common.LocalizedStringForKey("退出");
			alert.ConfirmButton.text = Common.LocalizedStringForKey("继续战斗");

			this._alertNode = alert;
		}

		/// <summary>
		/// Clears any alert reference and force-stops the battle with BattleStopCause.Default.
		/// </summary>
		public void StopGame()
		{
			this._alertNode = null;
			BattleNode battleNode = (BattleNode)baseNode;
			battleNode.stopGameByForce(BattleStopCause.Default);
		}

		/// <summary>
		/// Stops running actions on each pooled gold graph that still exists, cleans uiNode and
		/// skillBox, and removes this object from both the battle node's notification center and
		/// the default one before the base cleanup runs last.
		/// </summary>
		public override void cleanUI()
		{
			foreach(var anim in this._goldEffects)
			{
				if(anim.graph != null)FairyGUIAction.stopAllActions(anim.graph,false);
			}

			uiNode.cleanUI();
			skillBox.cleanUI();

			BattleNode node = (BattleNode)this.baseNode;

			node.noticeCenter.RemoveRegister(this);
			NotificationCenter.Default.RemoveRegister(this);

			base.cleanUI();
		}
	}
}
