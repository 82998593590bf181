/*
 * Runs a boss's death as a skill interval. startWithUnit freezes the body and records per-index
 * variant values. It then either ends with the Die track for an invisible suicided boss, or calls
 * startDie, splits minions and fires a ring of burst bullets. The status setter starts the boom
 * effects on entering Animate. update waits out Prepare, then in Animate keeps boom nodes on their
 * bones and spawns the tray bullet once. _currentDelay is shared by both phases and reset on each
 * status change.
 */
namespace GamePlay
{
	using System.Collections.Generic;
	using UnityEngine;
	using Spine.Unity;
	
	public class Death : SkillInterval
	{
		public Death() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_normalOver = false;
			_nodes = new ExtendList<BossBoomNode>();
			_needBoomAnimate = true;
			_needUpdateLinearVel = true;
			_triggerRunAnimationEvent = false;
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			Boss boss = this.unit as Boss;
			boss.bodyType = RigidbodyType2D.Kinematic;
			boss.currentLayer = UnitLayer.ControlBody;
			boss.removeLinearVelocity();
			// _otherConfig must be loaded here, before startDie, because entering Animate reads
			// needUpdateLinearVel and sound from it.
			_otherConfig = boss.data.getOtherConfig("break").toDictionary();
			if (boss.communityExist) {
				boss.communityUnit.sa.clearTracks();
			}
			// For these indices the break splice key stores the string of toWDRandomIndex(2) plus
			// one as its variant value.
			if ((((boss.index == 0xbbc || boss.index == 0xbb9) || boss.index == 0x824) || boss.index == 0x848)) {
				int id = IntConvert.toWDRandomIndex(2) + 1;
				string str = id.ToString();
				string key = boss.data.getSpliceKey("break");
				boss.setOtherInfo(key, str);
			}
			// Index 0x827 first gets variant "2"; that value stands only on the early suicide
			// return below, since the later 0x827 branch rewrites it.
			if (boss.index == 0x827) {
				string key2 = boss.data.getSpliceKey("break");
				boss.setOtherInfo(key2, "2");
			}
			// An invisible suicided boss skips startDie, so status, split, burst bullets and
			// animation events all stay untouched.
			if (boss.otherData.UnitSuicide && (!boss.visible)) {
				boss.track = BossTrack.Die;
				return;
			}
			boss.skillManager.removeAllMixAnimation();
			BossUnitData unitData = boss.unitData as BossUnitData;
			if ((boss.index == 0x827)) {
				string key3 = boss.data.getSpliceKey("break");
				// waiterTray is set once a tray bullet is made, so a later death of this boss gets
				// variant "2" and no second tray.
				bool isWaiterTray = boss.getBoolFromOtherInfo("waiterTray");
				if ((!isWaiterTray && unitData.deathObj.trapExist)) {
					_needCreateTray = true;
					boss.setOtherInfo(key3, "1");
				} else {
					boss.setOtherInfo(key3, "2");
				}
			}
			this.startDie();
			// Animation events are accepted only from here on, so the early return above leaves
			// runAnimationEvent inert.
			_triggerRunAnimationEvent = true;
			if (unitData.deathObj.splitExist) {
				boss.splitMinion(unitData.deathObj.splitConfig);
			}
			this.createBurstBullet();
		}

		private void startDie()
		{
			Boss boss = this.unit as Boss;
			_delay = boss.setTrackFromTracks(DataUtils.bossDeathTracks, false);
			if (boss.track.equals(BossTrack.DiePrepare)) {
				status = DeathStatus.Prepare;
			} else {
				status = DeathStatus.Animate;
			}
		}

		private void startBoomEffect()
		{
			Boss boss = this.unit as Boss;
			boss.track = BossTrack.Die;
			bool isReward = false;
			BossType basicType = boss.getBasicType();
			if (basicType != BossType.Boss) {
				isReward = true;
			}
			// The config value replaces the default set in initialize.
			_needUpdateLinearVel = _otherConfig.boolValue("needUpdateLinearVel");
			if ((boss.index >= 0x3e8 && _needUpdateLinearVel)) {
				boss.updateLinearVelocity(7.5f, FC.PI);
			}
			if (_needBoomAnimate) {
				// _nodes is handed over here; updateBoomAnimate repositions whatever nodes the
				// list holds afterwards.
				boss.boomAnimate(_nodes, null, _otherConfig);
			}
			string soundNameT = _otherConfig.stringValue("sound", null);
			// Any type other than Boss uses "EnemyDie", overriding the configured sound; a null
			// name plays nothing.
			if (isReward) {
				soundNameT = "EnemyDie";
			}
			if (soundNameT != null) {
				this.soundManager.addSound(soundNameT);
			}
		}

		public override void update(float dt)
		{
			base.update(dt);
			if ((status == DeathStatus.Prepare)) {
				_currentDelay += dt;
				if ((_currentDelay >= _delay)) {
					status = DeathStatus.Animate;
				}
			} else if ((status == DeathStatus.Animate)) {
				_currentDelay += dt;
				this.updateBoomAnimate();
				this.updateCreateTrayBullet();
			}
		}

		private void updateBoomAnimate()
		{
			if ((_nodes.Count == 0)) {
				return;
			}
			Vector3 defaultPosition = unit.damageCenter;
			BossBoomNode[] boomNodes = _nodes.ToArray;
			foreach (BossBoomNode boss in boomNodes) {
				SkeletonAnimation animation = boss.sa;
				if ((animation == null || !animation.visible || !animation.parentExist)) {
					continue;
				}
				string boneName = boss.boneName;
				Vector3 position = defaultPosition;
				if ((boneName != null)) {
					Boss boss2 = unit as Boss;
					Vector3 bonePosition = boss2.sa.getBonePosition(boss2.baseNode.gameObject, boneName);
					// A zero vector is taken as a missing bone, so the damage center stays as the
					// fallback position.
					if ((bonePosition != Vector3.zero)) {
						position = bonePosition;
					}
				}
				animation.position = position;
			}
		}

		public override bool isDone()
		{
			return _normalOver;
		}

		public override void runAnimationEvent(Spine.Event eventObject)
		{
			if ((!_triggerRunAnimationEvent)) {
				return;
			}
			string soundName = eventObject.Data.Name;
			switch (soundName) {
				case "shake.shake.add":
					INodeAction.runMuleShakeAction(unit.baseNode.shakeNode);
					break;
			}
		}

		private void updateCreateTrayBullet()
		{
			if ((!_needCreateTray)) {
				return;
			}
			// The tray waits until Animate has run 0.93333334 seconds, counted from the switch
			// into Animate.
			if ((_currentDelay < 0.93333334f)) {
				return;
			}
			// Cleared first so the tray bullet is built only once per death.
			_needCreateTray = false;
			Boss boss = this.unit as Boss;
			boss.setOtherInfo("waiterTray", true);
			BossUnitData unitData = boss.unitData as BossUnitData;
			Dictionary<string, object> trapConfig = unitData.deathObj.trapConfig;
			// The trap config is copied so the per-bullet keys do not change the shared unit data.
			Dictionary<string, object> config = trapConfig.copy<string, object>();
			config["point"] = boss.sa.getBonePosition(boss.baseNode.gameObject, "p1");
			config["sourceUnit"] = unit;
			config["skillId"] = Skill.UnknownId;
			config["extraGold"] = boss.getIntFromOtherInfo("billCoinCount");
			config["collisionBox"] = boss.data.getBulletCollisionBox("trap");
			config["number"] = Unit.getNumberObject();
			unitMgr.createUnit(UnitGroup.Bullet, "WaiterTrayBullet", config);
		}

		private void createBurstBullet()
		{
			Boss boss = this.unit as Boss;
			BossUnitData unitData = boss.unitData as BossUnitData;
			if ((!unitData.deathObj.burstExist)) {
				return;
			}
			Dictionary<string, object> burstConfig = unitData.deathObj.burstConfig;
			// With the default count of 0 the loop below never runs and arcAngle goes unused.
			int totalCount = burstConfig.intValue("count", 0x0);
			float startAngle = burstConfig.floatValue("startAngle", 0f).toRadian();
			float arcAngle = FC.PIX2 / totalCount;
			Vector3 center = boss.damageCenter;
			// Bullets are spread evenly: with count 4 and startAngle 0, targetRadian takes 0, 1, 2
			// and 3 quarters of FC.PIX2.
			for (int i = 0; (i < totalCount); i++) {
				Dictionary<string, object> config = burstConfig.copy<string, object>();
				config["point"] = center;
				config["targetRadian"] = startAngle + (arcAngle * i);
				config["sourceUnit"] = unit;
				config["skillId"] = Skill.UnknownId;
				config["number"] = Unit.getNumberObject();
				config["nodeFixAngle"] = 0x0;
				config["bodyFixRadian"] = 0x0;
				config["spineKey"] = "eft_ammo_115";
				config["track"] = "ammo1";
				config["loop"] = true;
				unitMgr.createUnit(UnitGroup.Bullet, "BossMissileSkeletonBullet", config);
			}
		}

		private DeathStatus status {
			get { return _status; }
			set {
				// Setting the same status again does nothing, so startBoomEffect runs once per
				// entry into Animate.
				if ((_status == value)) {
					return;
				}
				_status = value;
				_currentDelay = 0f;
				if ((_status == DeathStatus.Animate)) {
					this.startBoomEffect();
					Boss boss = this.unit as Boss;
					// Index 0x3c also gets an extra effect one z-order above the boss node,
					// copying its position and scale, run through runRemoveActionByAnimation.
					if ((boss.index == 0x3c)) {
						SkeletonAnimation animation = cacheMgr.getSkeletonAnimationForKey("eft_boss_12", false);
						boss.node.parent.addChild(animation, boss.node.zOrder + 1);
						animation.position = boss.position;
						animation.scaleX = boss.node.scaleX;
						animation.scaleY = boss.node.scaleY;
						animation.runRemoveActionByAnimation("catch3_eft");
					}
				}
			}
		}

		private float _currentDelay;

		private float _delay;

		private bool _normalOver;

		private ExtendList<BossBoomNode> _nodes;

		private Dictionary<string, object> _otherConfig;

		private bool _needUpdateLinearVel;

		private bool _needBoomAnimate;

		private bool _triggerRunAnimationEvent;

		private bool _needCreateTray;

		private DeathStatus _status;
	}
}
