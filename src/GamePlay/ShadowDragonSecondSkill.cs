/*
 * Runs a boss attack loop as a status machine. The boss disappears and turns right, then
 * repeatedly jumps to the current enemy, leaves a crack bullet and plays the attack tracks, count
 * times from config, before reappearing. Each status assignment does its entry work and sets
 * _delay, and update moves on once the accumulated time reaches it. Prepare saves the facing and
 * raises a contact counter, and Appear or stop must restore both.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class ShadowDragonSecondSkill : ShadowDragonSkill
	{
		private float _currentDelay;
		private float _delay;
		private int _currentCount;
		private int _count;
		/// <summary>
		/// Facing saved in Prepare and restored by Appear or stop.
		/// </summary>
		private string _originDirection;
		
		public ShadowDragonSecondSkill() : base() {}
		
		private ShadowDragonSecondSkillStatus _status;
		private ShadowDragonSecondSkillStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				_status = value;

				Boss boss = (Boss)unit;
				if (_status == ShadowDragonSecondSkillStatus.DisAppear) {
					_delay = boss.setTrackByStatus(global::BossTrack.Disappear);
				}
				else if (_status == ShadowDragonSecondSkillStatus.Prepare) {
					_originDirection = boss.fixDirection;
					boss.fixDirection = Lowercase.Right;
					// Counter is incremented here and decremented in Appear, or in stop when the
					// skill ends before Appear; the two must stay paired.
					boss.presolveContactEnemyCount ++;
					// Prepare has no timer and chains straight into the first attack.
					status = ShadowDragonSecondSkillStatus.AttackPrepare;
				}
				else if (_status == ShadowDragonSecondSkillStatus.AttackPrepare) {
					// Counted before the attack, so AttackOver compares finished attacks: with
					// count 3, the third AttackOver sees 3 and goes to Appear. A count of 0 still
					// gives one attack.
					_currentCount ++;
					boss.setTrackByStatus(skillPrepareTrack);
					// 预备时间
					_delay = 0.4f;
					Unit enemy = boss.getCurrentEnemy();
					boss.setBodyPosition(enemy.bodyCenter);
				}
				else if (_status == ShadowDragonSecondSkillStatus.AttackPrepareOver) {
					createbullet();
					// This is what remains of the prepare track after the 0.4 seconds already
					// waited: a 1.0-second track leaves 0.6.
					_delay = boss.getTrackAnimateDelay(boss.track) - _delay;
				}
				else if (_status == ShadowDragonSecondSkillStatus.Attack) {
					_delay = boss.setTrackByStatus(skillTrack);
				}
				else if (_status == ShadowDragonSecondSkillStatus.AttackOver) {
					_delay = boss.setTrackByStatus(skillOverTrack);
				}
				else if (_status == ShadowDragonSecondSkillStatus.Appear) {
					_delay = 0;
					boss.setOtherInfo("ignoreDisappear", true);
					boss.presolveContactEnemyCount --;
					boss.fixDirection = _originDirection;
					_normalOver = true;
				}
				// Reset after the entry work, so in the Prepare chain the outer assignment resets
				// it again after AttackPrepare's entry.
				_currentDelay = 0;
			}
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			
			_currentCount = 0;
			_count = _config.intValue("count");
			
			Boss boss = (Boss)this.unit;
			// 关闭自动隐身
			boss.updateOption(BossOption.StAf);
			status = ShadowDragonSecondSkillStatus.DisAppear;
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			
			if (_status == ShadowDragonSecondSkillStatus.DisAppear) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ShadowDragonSecondSkillStatus.Prepare;
				}
			}
			else if (_status == ShadowDragonSecondSkillStatus.AttackPrepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ShadowDragonSecondSkillStatus.AttackPrepareOver;
				}
			}
			else if (_status == ShadowDragonSecondSkillStatus.AttackPrepareOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ShadowDragonSecondSkillStatus.Attack;
				}
			}
			else if (_status == ShadowDragonSecondSkillStatus.Attack) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ShadowDragonSecondSkillStatus.AttackOver;
				}
			}
			else if (_status == ShadowDragonSecondSkillStatus.AttackOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					if (_currentCount >= _count) {
						status = ShadowDragonSecondSkillStatus.Appear;
					}
					else {
						status = ShadowDragonSecondSkillStatus.AttackPrepare;
					}
				}
			}
		}
		
		public override void stop()
		{
			Boss boss = (Boss)unit;
			// 打开自动隐身
			boss.updateOption(BossOption.StDi);
			// Stopped between Prepare and Appear: undo what Prepare did, as Appear would.
			if (_status > ShadowDragonSecondSkillStatus.DisAppear && _status < ShadowDragonSecondSkillStatus.Appear) {
				boss.presolveContactEnemyCount --;
				boss.fixDirection = _originDirection;
			}
			base.stop();
		}
		
		// 创建裂痕
		private void createbullet()
		{
			Dictionary<string, object> bulletObj = _config["bullet"].toDictionary();
			bulletObj["point"] = unit.position;
			updateBulletProperty(bulletObj, "crack");
			bulletObj["parent"] = unit.node.parent.title;
			bulletObj["zOrder"] = unit.node.zOrder + 1;
			// The crack is placed at the boss's position, which setBodyPosition has just moved to
			// the enemy, one layer above the boss.
			unitMgr.createUnit(UnitGroup.Bullet, "ShadowDragonCrackBullet", bulletObj);
		}
	}
}
