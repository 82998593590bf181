/*
 * Runs the slime's first stage. On start it passes through Prepare into Atk, which plays the
 * attack track and starts a round whose batches spawn line and shot bullets. The round advances
 * only while in Atk. The round's end, a transform request from the boss, or stop each move to
 * Over. The setter ignores repeated values, so Over does its work only once, whichever path
 * reaches it first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class SlimeFirstStage : SlimeCounter
	{
		// 子弹类型
		public static string SlimeFirstStageBulletTypeLine = "line";
		public static string SlimeFirstStageBulletTypeShot = "shot";
		
		public SlimeFirstStage() : base() {}
		
		private SlimeFirstStageStatus _status;
		private SlimeFirstStageStatus status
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
				_status = value;
				Boss boss = (Boss)unit;
				// Prepare has no work of its own and moves straight into Atk within the same
				// assignment.
				if (_status == SlimeFirstStageStatus.Prepare) {
					status = SlimeFirstStageStatus.Atk;
				}
				else if (_status == SlimeFirstStageStatus.Atk) {
					boss.setTrackByStatus(BossTrackSlimeAtk);
					_roundObject.start();
				}
				else if (_status == SlimeFirstStageStatus.Over) {
					_normalOver = true;
				}
			}
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			status = SlimeFirstStageStatus.Prepare;
		}
		
		public override void stop()
		{
			status = SlimeFirstStageStatus.Over;

			base.stop();
		}

		public override void update (float dt)
		{
			base.update(dt);
			
			Boss boss = (Boss)unit;
			// A pending transform ends the stage at once, even mid-round.
			if (boss.otherData.BossNeedTransform) {
				status = SlimeFirstStageStatus.Over;
				_normalOver = true;
			}
			
			if (_status == SlimeFirstStageStatus.Atk) {
				_roundObject.update(dt);
			}
		}
		
		public override void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject)
		{
			createBullets(bulletObjs);
		}
		
		public override void roundStop(RoundObject roundObject)
		{
			status = SlimeFirstStageStatus.Over;
		}
		
		// 创建子弹
		private void createBullets(List<object> bulletObjs)
		{
			// Tags whose type is neither line nor shot produce nothing.
			foreach (string tag in bulletObjs) {
				Dictionary<string, object> bulletObj = _config.dictionaryValue("bullet").dictionaryValue(tag);
				string type = bulletObj.stringValue("type");
				if (type == SlimeFirstStageBulletTypeLine) {
					createLineBullet(bulletObj);
				}
				else if (type == SlimeFirstStageBulletTypeShot) {
					createShotBullet(bulletObj);
				}
			}
		}
		
		// 创建跟踪子弹
		private void createLineBullet(Dictionary<string, object> bulletObj)
		{
			// Aims from the boss's configured bullet point at the enemy's damage center, using a
			// different spine while the boss is raging.
			Boss boss = (Boss)unit;
			Unit enemy = boss.getCurrentEnemy();
			Vector3 toPoint = enemy.damageCenter;
			Vector3 point = boss.getBulletPoint(_otherConfigName);
			
			Dictionary<string, object> parameters = bulletObj.copy<string, object>();
			parameters["point"] = point;
			parameters["targetRadian"] = Vector3Convert.radian(point, toPoint);
			parameters["sourceUnit"] = unit;
			parameters["skillId"] = skillId;
			parameters["spineKey"] = ((Boss)unit).isRage ? "eft_ammo_170" : "eft_ammo_63";
			parameters["track"] = bulletAnimationName;
			parameters["loop"] = true;
			parameters["number"] = _config["number"];
			BulletCollisionBoxObject collisionBox = boss.data.getBulletCollisionBox(_otherConfigName);
			// The collision box is set only when the boss data defines one for this config name.
			if (collisionBox != null) {
				parameters["collisionBox"] = collisionBox;
			}
			unitMgr.createUnit(UnitGroup.Bullet, "SlimeBossBullet", parameters);
		}
	}
}
