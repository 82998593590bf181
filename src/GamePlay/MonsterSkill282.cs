/*
 * Runs a monster skill as a chain of sub-states nested inside the base class's Effect phase. In
 * Toward the monster flies in a straight line to an offset point near the hero, and a timer equal
 * to the travel time moves it to Effect. Effect then steps through Prepare, then Defense, which
 * spawns a suck bullet for "stayTime" and plays a close sound once. Next come repeated
 * AttackPrepare/Attack pairs, each firing a spray bullet, then repeated
 * FollowMove/FollowAttackPrepare/FollowAttack rounds, and finally Over, which hands control back
 * through Back. The status setter resets the shared timer and runs each state's entry action, so
 * update only adds time and picks the next state. Item use in the skill box is disabled from
 * startWithUnit until stop.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay {
	// 河马点怪
	public class MonsterSkill282 : MonsterToEnemyOnce {
		/// <summary>
		/// Time spent in the current status; the status setter resets it to zero on every change.
		/// </summary>
		private float _currentDelay = 0;
		private float _delay = 0;
		private float _attackDelay = 0;
		private int _currentCount = 0;
		private int _count = 0;
		private int _currentFollowCount = 0;
		private int _followCount = 0;
		private List<string> _animateNames = null;
		private List<float> _attackDelays = null;
		
		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			_currentCount = 0;
			_currentFollowCount = 0;
			// A missing or zero "attackCount" becomes 1, so at least one main attack always runs.
			_count = DictionaryConvert.intValue(parameters, "attackCount");
			if (_count == 0) {
				_count = 1;
			}
			// May stay 0, in which case FollowMove switches straight to Over without a follow
			// attack.
			_followCount = DictionaryConvert.intValue(parameters, "followAttackCount");
			// Indexed together with _attackDelays by the number of attacks done so far; see
			// getCurrentAttackName.
			_animateNames = new List<string> {MonsterTrack.PetSkill3, MonsterTrack.PetSkill4, MonsterTrack.PetSkill5};
			// Each entry is how long AttackPrepare waits before Attack spawns the spray, and it is
			// also subtracted from the animation length to time Attack.
			_attackDelays = new List<float> {0.53333336f, 0.53333336f, 0.30f};
		}
		
		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
		}
		
		private Vector3 _targetVec;
		
		private MonsterSkill282Status _status;	
		
		/// <summary>
		/// Setting the same value does nothing; a new value clears _currentDelay and then runs that
		/// state's entry action, which usually sets _delay for the state.
		/// </summary>
		private MonsterSkill282Status status {
			get {
				return _status;
			}
			set {
				if (_status == value) {
					return;
				}
				_status = value;
				_currentDelay = 0;
				if (_status == MonsterSkill282Status.Prepare) {
					playMonsterPrepareAction();
				} else if (_status == MonsterSkill282Status.Defense) {
					playMonsterDefenseAction();
				} else if (_status == MonsterSkill282Status.AttackPrepare) {
					playMonsterAttackPrepareAction();
				} else if (_status == MonsterSkill282Status.Attack) {
					playMonsterAttackAction();
				} else if (_status == MonsterSkill282Status.FollowMove) {
					playMonsterFollowMoveAction();
				} else if (_status == MonsterSkill282Status.FollowAttackPrepare) {
					playMonsterAttackPrepareAction();
				} else if (_status == MonsterSkill282Status.FollowAttack) {
					playMonsterAttackAction();
				} else if (_status == MonsterSkill282Status.Over) {
					// Any suck bullet still alive is removed before returning control to the base
					// state machine.
					if (bullet != null) {
						bullet.deleteLater = true;
						bullet = null;
					}
					skillStatus = MonsterToEnemyOnceStatus.Back;
				}
			}
		}
		
		public override void update(float dt) {
			base.update(dt);
			// Toward ends by time, not by arrival: _skillDelay is the travel time that
			// playTowardAction computes.
			if (skillStatus == MonsterToEnemyOnceStatus.Toward) {
				_currentSkillDelay += dt;
				if (_currentSkillDelay >= _skillDelay) {
					skillStatus = MonsterToEnemyOnceStatus.Effect;
				}
			} else if (skillStatus == MonsterToEnemyOnceStatus.Effect) {
				// 技能状态
				if (_status == MonsterSkill282Status.Prepare) {
					_currentDelay += dt;
					if (_currentDelay >= _delay) {
						status = MonsterSkill282Status.Defense;
					}
				} else if (_status == MonsterSkill282Status.Defense) {
					_currentDelay += dt;
					// _soundDelay is set in playMonsterDefenseAction; the flag keeps the sound to
					// one play.
					if (!_hasCloseSound && _currentDelay >= _soundDelay) {
						soundManager.addSound("MonsterCounterHippoClose");
						_hasCloseSound = true;
					}
					if (_currentDelay >= _delay) {
						status = MonsterSkill282Status.AttackPrepare;
					}
				} else if (_status == MonsterSkill282Status.AttackPrepare) {
					_currentDelay += dt;
					if (_currentDelay >= _attackDelay) {
						status = MonsterSkill282Status.Attack;
					}
				} else if (_status == MonsterSkill282Status.Attack) {
					_currentDelay += dt;
					if (_currentDelay >= _delay) {
						// With attackCount 2 the order is AttackPrepare, Attack (count 1),
						// AttackPrepare, Attack (count 2), then FollowMove.
						_currentCount ++;
						if (_currentCount >= _count) {
							status = MonsterSkill282Status.FollowMove;
						} else {
							status = MonsterSkill282Status.AttackPrepare;
						}
					}
				} else if (_status == MonsterSkill282Status.FollowMove) {
					_currentDelay += dt;
					if (_currentDelay >= _delay) {
						status = MonsterSkill282Status.FollowAttackPrepare;
					}
				} else if (_status == MonsterSkill282Status.FollowAttackPrepare) {
					_currentDelay += dt;
					if (_currentDelay >= _attackDelay) {
						status = MonsterSkill282Status.FollowAttack;
					}
				} else if (_status == MonsterSkill282Status.FollowAttack) {
					_currentDelay += dt;
					if (_currentDelay >= _delay) {
						// Each completed follow attack either ends the skill or starts another
						// vertical move toward the hero.
						_currentFollowCount ++;
						if (_currentFollowCount >= _followCount) {
							status = MonsterSkill282Status.Over;
						} else {
							status = MonsterSkill282Status.FollowMove;
						}
					}
				}
			}
		}
		
		private bool _hasCloseSound = false;
		private float _soundDelay = 0;

		/// <summary>
		/// Stopping early also removes a live suck bullet; base.stop then runs playOverAction if
		/// the skill never reached Over.
		/// </summary>
		public override void stop() {
			if (bullet != null) {
				bullet.deleteLater = true;
				bullet = null;
			}
			skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);
			base.stop();
		}
		
		/// <summary>
		/// Index is the total number of attacks finished, clamped to the list, so later attacks
		/// reuse the last entry; with attackCount 2 and followAttackCount 3 the indices are
		/// 0,1,2,3,4 and the last three all use PetSkill5.
		/// </summary>
		private string getCurrentAttackName() {
			int i = _currentCount + _currentFollowCount;
			return _animateNames[Mathf.Min(Mathf.Max(0, i), _animateNames.Count - 1)];
		}
		
		private float getCurrentAttackDelay() {
			int i = _currentCount + _currentFollowCount;
			return _attackDelays[Mathf.Min(Mathf.Max(0, i), _attackDelays.Count - 1)];
		}
		
		/// <summary>
		/// Replaces the base Prepare wait: the monster stops following and moving, and Toward
		/// begins at once, inside the setter call made from startWithUnit.
		/// </summary>
		protected override void playPrepareAction() {
			Monster monster = (Monster)unit;
			monster.isFollow = false;
			monster.node.rotation = 0;
			monster.removeLinearVelocity();
			skillStatus = MonsterToEnemyOnceStatus.Toward;
		}
		
		protected override void playTowardAction() {
			Monster monster = (Monster)unit;
			monster.track = MonsterTrack.PetMove;
			Dictionary<string, object> offsetPoint = DictionaryConvert.dictionaryValue(_config, "offset");
			Vector3 offset = new Vector3(DictionaryConvert.floatValue(offsetPoint, "x"), DictionaryConvert.floatValue(offsetPoint, "y"));
			// The hero's body centre plus the configured "offset", kept inside the room by
			// getRoomAvailableVec.
			_targetVec = monster.getRoomAvailableVec(monster.hero.bodyCenter + offset);
			monster.updateLinearVelocity(_moveSpeed, _targetVec);
			
			// Travel time is distance over speed: a distance of 300 at _moveSpeed 600 gives a 0.5
			// s delay before Effect.
			_skillDelay = FloatConvert.toDP(Vector3.Distance(monster.bodyCenter, _targetVec)) / _moveSpeed;
		}
		
		/// <summary>
		/// Halts the straight-line movement, then starts the nested sequence.
		/// </summary>
		protected override void playEffectAction() {
			unit.removeLinearVelocity();
			status = MonsterSkill282Status.Prepare;
		}
		
		protected override void playBackAction() {
			base.playBackAction();
			Monster monster = (Monster)unit;
			monster.track = MonsterTrack.PetMove;
		}
		
		private void playMonsterPrepareAction() {
			Monster monster = (Monster)unit;
			// Prepare lasts as long as the PetSkill1 animation, whose length setTrack returns.
			_delay = monster.setTrack(MonsterTrack.PetSkill1);
		}
		
		private Unit bullet;
		private void playMonsterDefenseAction() {
			Monster monster = (Monster)unit;
			
			monster.track = MonsterTrack.PetSkill2;
			
			_delay = DictionaryConvert.floatValue(_config, "stayTime");
			// The close sound plays 2.3 s before Defense ends, clamped at 0: stayTime 3 gives 0.7
			// s, and stayTime 2 gives 0, so it plays at once.
			_soundDelay = Mathf.Max(0, _delay + 0.2f - 2.5f);
			
			Vector3 point = monster.sa.getBonePosition(unit.baseNode, "shoot");
			Dictionary<string, object> parameters = DictionaryConvert.copy(_config);
			parameters["point"] = point;
			parameters["sourceUnit"] = unit;
			parameters["skillId"] = skillId;
			parameters["spineKey"] = "eft_petskills_18";
			parameters["track"] = "petskills1";
			parameters["loop"] = false;
			// Kept in bullet so the first AttackPrepare can end it, or Over and stop can delete
			// it.
			bullet = unitMgr.createUnit(UnitGroup.Bullet, "MonsterHippoSuckBullet", parameters);
		}
		
		private void playMonsterAttackPrepareAction() {
			// Ends the suck bullet from Defense before the first attack; on later attacks bullet
			// is already null.
			if (bullet != null) {
				MonsterHippoSuckBullet monsterHippoSuckBullet = bullet as MonsterHippoSuckBullet;
				monsterHippoSuckBullet.triggerOver();
				bullet = null;
			}
			Monster monster = (Monster)unit;
			monster.removeLinearVelocity();
			_attackDelay = getCurrentAttackDelay();
			// Attack lasts the animation length minus the wait already spent in AttackPrepare, so
			// both together span one animation: length 1.2 with a 0.3 wait leaves 0.9 for Attack.
			_delay = monster.setTrack(getCurrentAttackName(), true) - _attackDelay;
		}
		
		private void playMonsterAttackAction() {
			Monster monster = (Monster)unit;
			Vector3 point = monster.sa.getBonePosition(unit.baseNode, "shoot");
			Dictionary<string, object> parameters = DictionaryConvert.copy(_config);
			parameters["point"] = point;
			parameters["sourceUnit"] = unit;
			parameters["skillId"] = skillId;
			parameters["spineKey"] = "eft_petskills_18";
			parameters["track"] = "petskills1";
			parameters["loop"] = false;
			// The spray bullet is not stored, so neither Over nor stop removes it.
			unitMgr.createUnit(UnitGroup.Bullet, "MonsterHippoSprayBullet", parameters);
		}
		
		private void playMonsterFollowMoveAction() {
			// With no follow attacks, entering FollowMove goes straight on to Over from inside the
			// setter.
			if (_followCount == 0) {
				status = MonsterSkill282Status.Over;
				return;
			}
			Monster monster = (Monster)unit;
			// Moves only vertically: it keeps its own x and heads for the hero's y, with the move
			// time computed again as distance over speed.
			_targetVec = new Vector3(monster.bodyCenter.x, monster.hero.bodyCenter.y);
			monster.updateLinearVelocity(_moveSpeed, _targetVec);
			
			_delay = FloatConvert.toDP(Vector3.Distance(monster.bodyCenter, _targetVec)) / _moveSpeed;
			
			monster.track = MonsterTrack.PetMove;
		}
	}
}
