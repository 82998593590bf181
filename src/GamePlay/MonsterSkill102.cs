/*
 * Plays the white wolf skill as a chain of shadow bullets, one per entry in the configured
 * locations list. Entering Attack spawns the first bullet. update waits until the live bullet is
 * flagged for deletion, then spawns the next one, and after the last one it moves to Over and
 * marks the skill done. stop forces Over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GamePlay
{
//	白狼技能
	public class MonsterSkill102 : MonsterFollower
	{
		private List<object> _locations;
		/// <summary>
		/// Index of the next location to use, which is also how many bullets have been spawned.
		/// </summary>
		private int _currentCount;
		private Bullet _bullet;
		private MonsterSkill102Status _status;
		private MonsterSkill102Status status
		{
			get
			{
				return _status;
			}
			set
			{
				if (_status == value) {
					return;
				}
				this._status = value;

				//处理状态变化
				if (_status == MonsterSkill102Status.Attack) {
					this.createBullet();
				} else if (_status == MonsterSkill102Status.Over) {
					//销毁
					if (_bullet != null) {
						// Over only drops the reference; it does not flag the bullet for deletion.
						this._bullet = null;
					}
					this._normalOver = true;
				}
			}
		}
		public MonsterSkill102() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_locations = parameters.listValue("locations");

			this._currentCount = 0;
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			status = MonsterSkill102Status.Attack;
		}

		public override void stop()
		{
			status = MonsterSkill102Status.Over;

			base.stop();
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (_status == MonsterSkill102Status.Attack) {
				// Bullets run one at a time: with three locations, the second spawns only after
				// the first is flagged deleteLater.
				if (_bullet.deleteLater) {
					this._bullet = null;

					if (this._currentCount >= this._locations.Count) {
						status = MonsterSkill102Status.Over;
					} else {
						this.createBullet();
					}
				}
			}
		}

		private void createBullet() {
			Dictionary<string, object> location = this._locations[this._currentCount].toDictionary();
			createBullet(location);
			this._currentCount++;
		}
//在默认位置触发动画
		private void createBullet(Dictionary<string, object> location) {
			// Each location is resolved in room terms and offset by the unit's body center.
			Vector3 _position = unit.getRoomLocationVec(location)+unit.bodyCenter;

			Vector3 point = _position;

			Dictionary<string, object> config = _config.copy();
			config["point"] = point;
			config["sourceUnit"] = this.unit;
			config["skillId"] = skillId;
			config["spineKey"] = "Monster2086";
			config["track"] = "heromode_skill4";
			this._bullet = unitMgr.createUnit(UnitGroup.Bullet, "HuskyShadowBullet", config) as Bullet;
		}
    }
}
