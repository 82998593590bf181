/*
 * Moves a boss on stage through a chain of statuses. EnterPrepare walks it to a target point, and
 * Enter and EnterOver let the entry animation finish. Chase holds it until a stay time, a
 * counter-trigger count or a leave flag sends it to ExitPrepare, and Exit sets it moving off. Each
 * status change zeroes the timer and runs a play*Action hook that sets _delay, which update
 * compares with the accumulated time. stop saves the status in otherData so that a later chase on
 * the same unit resumes there.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace GamePlay {
	public class LeaveChase : StageChase {
		/// <summary>
		/// Seconds allowed in Chase before leaving; zero means no limit. playChaseAction rounds it
		/// up to whole chase loops.
		/// </summary>
		private float _stayTime = 0f;
		private int _counterCount = 0;
		private bool _ignoreHurtAnimationWhenEnter = false;

		protected float _delay = 0f;
		protected float _currentDelay = 0f;
		/// <summary>
		/// The unit's currentDelay when the first Enter began. It is kept in otherData, so stay
		/// time is measured across chase instances.
		/// </summary>
		protected float _beginStayTime = 0f;
		protected bool _ignoreHurtWhenEnter = false;
		protected bool _needEnterAnimation = false;
		protected bool _needExitAnimation = false;
		protected LeaveChaseStatus _status;

		/// <summary>
		/// Enter and exit tracks fall back to the walk tracks unless the matching animation flag is
		/// set, so a subclass that changes the walk tracks also changes entry and exit.
		/// </summary>
		protected virtual string getEnterPrepareTrack{
			get{
				return (_needEnterAnimation ? BossTrack.EnterPrepare : getWalkPrepareTrack);
			}
		}

		protected virtual string getEnterTrack{
			get{
				return (_needEnterAnimation ? BossTrack.Enter : getWalkTrack);
			}
		}

		protected virtual string getEnterOverTrack{
			get{
				return (_needEnterAnimation ? BossTrack.EnterOver : getWalkOverTrack);
			}
		}

		protected virtual string getExitPrepareTrack{
			get{
				return (_needExitAnimation ? BossTrack.ExitPrepare : getWalkPrepareTrack);
			}
		}

		protected virtual string getExitTrack{
			get{
				return (_needExitAnimation ? BossTrack.Exit : getWalkTrack);
			}
		}

		protected virtual string getExitOverTrack{
			get{
				return (_needExitAnimation ? BossTrack.ExitOver : getWalkOverTrack);
			}
		}

		protected virtual string getChaseTrack{
			get{
				return BossTrack.BasePose;
			}
		}

		protected virtual Vector3 getTargetLocation{
			get{
				return unit.getRoomLocationVec(DictionaryConvert.dictionaryValue(_config, "targetLocation"));
			}
		}

		protected virtual LeaveChaseStatus status{
			get{
				return _status;
			}
			set{
				_status = value;
				// Elapsed time of the state being left. playEnterAction needs it to line the Enter
				// delay up with the walk loop.
				float lastTimeleft = _currentDelay;
				_currentDelay = 0f;
				if (_status == LeaveChaseStatus.EnterPrepare) {
					this.playEnterPrepareAction();
					string[] walkInfo = new string[]{getEnterPrepareTrack, getEnterTrack};
					this.updateWalkInfo(walkInfo);
					unit.skillManager.changeState(StateDisplay.StateEnter);
				} else if (_status == LeaveChaseStatus.Enter) {
					this.playEnterAction(lastTimeleft);
				} else if (_status == LeaveChaseStatus.EnterOver) {
					this.playEnterOverAction();
				} else if (_status == LeaveChaseStatus.Chase){
					this.playChaseAction();
				} else if (_status == LeaveChaseStatus.ExitPrepare) {
					this.playExitPrepareAction();
				} else if (_status == LeaveChaseStatus.Exit) {
					this.playExitAction();
				}
			}
		}

		// ===========================================================
		// interface
		// ===========================================================
		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			// Base walk-info updates and stealth notifications are turned off for this chase. The
			// animation flags stay off unless startWithUnit finds their keys in _otherConfig.
			_needUpdateWalkInfo = false;
			_needPostStealthNotification = false;

			// 离场动画相关param
			_needEnterAnimation = false;
			_needExitAnimation = false;
		}

		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
            if (DictionaryConvert.containsKey(_otherConfig, "enterAnimation")) {
                _needEnterAnimation = ObjectConvert.toBool(_otherConfig["enterAnimation"]);
            }
            if (DictionaryConvert.containsKey(_otherConfig, "exitAnimation")) {
                _needExitAnimation = ObjectConvert.toBool(_otherConfig["exitAnimation"]);
            }

			_beginStayTime = this.unit.otherData.beginStayTime;
			_stayTime = DictionaryConvert.floatValue(_config, "stayTime");
			_counterCount = DictionaryConvert.intValue(_config, "count");
			
			// Resumes a status saved by an earlier chase on this unit; None starts from
			// EnterPrepare.
			LeaveChaseStatus otherDataStatus = this.unit.otherData.LeaveChaseStatus;
			if (otherDataStatus == LeaveChaseStatus.None) {
				otherDataStatus = LeaveChaseStatus.EnterPrepare;
			}
			this.status = otherDataStatus;
		}

		public override void update(float dt) {
			base.update(dt);
			if (_status == LeaveChaseStatus.EnterPrepare) {
				this.updateEnterPrepare(dt);
			} else if (_status == LeaveChaseStatus.Enter) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					this.status = LeaveChaseStatus.EnterOver;
				}
			} else if (_status == LeaveChaseStatus.EnterOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					this.status = LeaveChaseStatus.Chase;
				}
			} else if (_status == LeaveChaseStatus.Chase) {
				// Stay is measured on the boss clock from _beginStayTime, so time spent in earlier
				// chase instances also counts.
				if (!FloatConvert.isZero(_stayTime)) {
	                Boss aiBoss = (Boss)unit;
	                if (aiBoss.currentDelay - _beginStayTime > _stayTime) {
	                	this.status = LeaveChaseStatus.ExitPrepare;
	                }
				}
				if (_counterCount > 0) {
					int count = unit.otherData.BossTriggerCounterCount;
					if (count >= _counterCount) {
						this.status = LeaveChaseStatus.ExitPrepare;
					}
				}
				if (unit.otherData.BossLeave) {
					this.status = LeaveChaseStatus.ExitPrepare;
				}
				// Any of the three exit checks can fire. checkCounter runs only if none did, so a
				// leaving boss does not also trigger a counter.
				if (this.status == LeaveChaseStatus.Chase) {
					this.checkCounter(dt);	
				}
			} else if (_status == LeaveChaseStatus.ExitPrepare) {
				this.updateExitPrepare(dt);
			}
		}

		public override void stop() {
			// Saved so that the next LeaveChase on this unit resumes here instead of entering
			// again.
			unit.otherData.LeaveChaseStatus = _status;
			base.stop();
		}

		// ===========================================================
		// private
		// ===========================================================
		protected virtual void updateEnterPrepare(float dt) {
			_currentDelay += dt;
			if (_currentDelay >= _delay) {
				this.status = LeaveChaseStatus.Enter;
			}
		}

		protected virtual void updateExitPrepare(float dt) {
			_currentDelay += dt;
			if (_currentDelay >= _delay) {
				this.status = LeaveChaseStatus.Exit;
			}
		}

		// ===========================================================
		// 	status chagned
		// ===========================================================
		protected virtual void playEnterPrepareAction() {
			// The delay is the travel time at _speed: a point 6 units away at speed 2 gives 3s in
			// EnterPrepare before Enter.
			Vector3 destination = this.getTargetLocation;
			_delay = Vector3.Distance(destination, unit.bodyCenter).toDP() / _speed;
			unit.updateLinearVelocity(_speed, destination);
			unit.updateScaleXByLinearVelocity();

			// 处理进场时无敌处理
			if (_ignoreHurtWhenEnter) {
				this.addLv1Defense();
			}
		}

		protected virtual void playEnterAction(float curDelay) {
			Boss aiBoss = (Boss)unit;
			float prepareDuration = aiBoss.getTrackAnimateDelay(this.getEnterPrepareTrack);
			float enterDuration = aiBoss.getTrackAnimateDelay(this.getEnterTrack);
			// Lets Enter run until the walk loop playing on arrival ends. With a 0.5s prepare
			// track, a 0.8s loop and arrival after 2.0s, -1.5+ceil(1.875)*0.8 gives 0.1s; arriving
			// during the prepare part, at 0.3s, leaves 0.2s.
			_delay = prepareDuration - curDelay;
			if (!FloatConvert.isZero(enterDuration)) {
				_delay += Mathf.Ceil((curDelay - prepareDuration) / enterDuration) * enterDuration;	
			}
			aiBoss.removeLinearVelocity();

			//cache stay begin time
			if (this.firstTimeChase) {
				// Only the first chase records this; later instances keep the start saved in
				// otherData.
				_beginStayTime = aiBoss.currentDelay;
				aiBoss.otherData.beginStayTime = _beginStayTime;
			}
		}

		protected virtual void playEnterOverAction() {
			Boss aiBoss = (Boss)unit;
			float duration = aiBoss.getAnimateDelay(this.getEnterOverTrack);
			// A zero-length over animation leaves the track unchanged and ends EnterOver on the
			// next update. Defense added on entry is removed just below.
			if (!FloatConvert.isZero(duration)) {
				aiBoss.track = this.getEnterOverTrack;
			}
			_delay = duration;

			//remove the invincible status used while entering
			if (_ignoreHurtWhenEnter) {
				this.removeLv1Defense();
			}
		}

		protected virtual void playChaseAction() {
			Boss aiBoss = (Boss)unit;
			_currentChaseTime = 0f;
			aiBoss.removeLinearVelocity();
			float duration = aiBoss.setTrackByStatus(this.getChaseTrack);
			// Chase and stay times are rounded up to whole loops of the chase track: with a 1.2s
			// loop, a 3s stayTime gives ceil(2.5)*1.2 = 3.6s.
			if (!FloatConvert.isZero(_chaseTime)) {
				_chaseTime = Mathf.Ceil(_chaseTime / duration) * duration;	
			}
			if (!FloatConvert.isZero(_stayTime)) {
				_stayTime = Mathf.Ceil(_stayTime / duration) * duration;
			}
			unit.skillManager.changeState(StateDisplay.StateChase);

            //只在第一次进场
            if (firstTimeChase && _ignoreHurtAnimationWhenEnter) {
                unit.otherData.UnitHurtAnimation = true;
            }
		}

		protected virtual void playExitPrepareAction() {
			// A zero delay means ExitPrepare passes to Exit on the next update, unless a subclass
			// overrides updateExitPrepare.
			_delay = 0f;
			unit.skillManager.changeState(StateDisplay.StateLeave);
		}

		protected virtual void playExitAction() {
			// leaveSpeed falls back to the chase speed. If both are zero the boss stays put, and
			// neither walk info nor velocity is updated.
			float speed = DictionaryConvert.floatValue(_config, "leaveSpeed", 0f);
			if (FloatConvert.isZero(speed)) {
				speed = _speed;
			}
			if (FloatConvert.isZero(speed)) {
				return;
			}

			string[] walkInfo = new string[]{getExitPrepareTrack, getExitTrack};
			this.updateWalkInfo(walkInfo);

			BattleData battleData = (BattleData)unit.baseNode.baseData;
			string leaveType = DictionaryConvert.stringValue(_config, "leaveType");
			float angle = 0f;
			// With no leaveType, leaveAngle from config goes through toRadian. Without leaveAngle
			// the angle is FC.PI_2, tripled when the unit is below the space center. Any leaveType
			// other than nearestEdge keeps angle 0.
			if (leaveType == null) {
				object leaveAngle;
				if (_config.TryGetValue("leaveAngle", out leaveAngle)) {
					angle = ObjectConvert.toFloat(leaveAngle).toRadian();
				} else {
					angle = FC.PI_2;
					if (unit.bodyCenter.y < battleData.spaceCenter.y) {
						angle *= 3;
					}
				}
			} else if (leaveType == "nearestEdge") {
				Rect rect = battleData.spaceBox;
				Vector3 currentPos = unit.bodyCenter;
				float left = rect.x;
				float right = rect.x + rect.width;
				float top = rect.y;
				float bottom = rect.y + rect.height;
				// These are the unit's projections onto the left, right, top and bottom edges. The
				// closest one wins; on a tie the earlier one in that order wins, because only a
				// strictly smaller distance replaces it.
				List<Vector3> quaters = new List<Vector3>();
				quaters.Add(new Vector3(left, currentPos.y));
				quaters.Add(new Vector3(right, currentPos.y));
				quaters.Add(new Vector3(currentPos.x, top));
				quaters.Add(new Vector3(currentPos.x, bottom));
				float minDis = float.MaxValue;
				foreach (var quater in quaters) {
					float curDis = Vector3.Distance(currentPos, quater);
					if (curDis < minDis) {
						minDis = curDis;
						angle = Vector3Convert.radian(currentPos, quater);
					}
				}
			}
			
			unit.updateLinearVelocity(speed, angle);
			unit.updateScaleXByLinearVelocity();

			//退场不自杀
			unit.triggerSuicideControl(new Dictionary<string, object>(){
				{"prepare", false}
			});
		}

		protected override void updateChaseParamsFirstTime() {
			base.updateChaseParamsFirstTime();
			// Read from _otherConfig, while ignoreHurtWhenEnter is read from _config. The hurt
			// animation stays off until the first Chase turns it back on.
			_ignoreHurtAnimationWhenEnter = DictionaryConvert.boolValue(_otherConfig, "ignoreHurtAnimationWhenEnter");
			if (_ignoreHurtAnimationWhenEnter) {
				unit.otherData.UnitHurtAnimation = false;
			}
			_ignoreHurtWhenEnter = false;
			if (DictionaryConvert.containsKey(_config, "ignoreHurtWhenEnter")) {
                _ignoreHurtWhenEnter = ObjectConvert.toBool(_config["ignoreHurtWhenEnter"]);
            }
		}
	}
}
