/*
 * Runs the slime's second stage while split. On start it gives the split-off boss, found in the
 * unit's other info, a dash skill built from this config, then enters Atk, which sets the attack
 * track and starts a round of bullets. The round advances only in Atk. The round's end, a
 * transform request or stop each move to Over. stop also removes the dash skill by its tag, but
 * only when the other boss and its skill manager still exist. The setter ignores repeated values,
 * so Over's work runs once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class SlimeSecondStage : SlimeCounter
	{
		// 子弹类型 line, dash,
		public static string SlimeSecondStageTypeLine = "line";
		public static string SlimeSecondStageTypeDash = "dash";
		// 小怪移动状态
		public static string BossTrackSlimeSecondStageSmallMove = "SlimeSecondStageSmallMove";
		public static string BossTrackSlimeSecondStageSmallAtkPrepare = "SlimeSecondStageSmallAtkPrepare";
		public static string BossTrackSlimeSecondStageSmallAtk = "SlimeSecondStageSmallAtk";
		public static string BossTrackSlimeSecondStageSmallAtkOver = "SlimeSecondStageSmallAtkOver";
		// boss移动状态
		public static string BossTrackSlimeSecondStageBigMove = "SlimeSecondStageBigMove";
		public static string BossTrackSlimeSecondStageBigAtkPrepare = "SlimeSecondStageBigAtkPrepare";
		public static string BossTrackSlimeSecondStageBigAtk = "SlimeSecondStageBigAtk";
		public static string BossTrackSlimeSecondStageBigAtkOver = "SlimeSecondStageBigAtkOver";
		public static string SlimeSecondStageDashCount = "SlimeSecondStageDashCount";
		
		private Vector3 _targetVec;
		
		public SlimeSecondStage() : base() {}
		
		private SlimeSecondStageStatus _status;
		private SlimeSecondStageStatus status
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
				if (_status == SlimeSecondStageStatus.Prepare) {
					// Prepare forwards straight to Atk inside the same assignment.
					status = SlimeSecondStageStatus.Atk;
				}
				else if (_status == SlimeSecondStageStatus.Atk) {
					boss.track = BossTrackSlimeSecondStageBigAtk;
					_roundObject.start();
				}
				else if (_status == SlimeSecondStageStatus.Over) {
					_normalOver = true;
				}
			}
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			Boss other = this.unit.getOtherInfo(SlimeTransform.SlimeSplitBossRef) as Boss;
			// Registered under the SlimeDash tag, which stop uses to remove it.
			other.triggerSkillInterval("SlimeSplitDash", CommonDefine.SlimeDash, true, _config);
			
			status = SlimeSecondStageStatus.Prepare;
		}
		
		public override void stop()
		{
			Boss other = unit.getOtherInfo(SlimeTransform.SlimeSplitBossRef) as Boss;
			// Both checks are needed because the other boss, or its skill manager, can be null
			// when the stage ends.
			if (other != null) {
				if (other.skillManager != null) {
					other.removeSkillByTag(CommonDefine.SlimeDash);
				}
			}
			status = SlimeSecondStageStatus.Over;
			
			base.stop();
		}
		
		public override void update (float dt)
		{
			base.update(dt);
			
			Boss boss = (Boss)unit;
			// A pending transform ends the stage at once, even mid-round.
			if (boss.otherData.BossNeedTransform) {
				status = SlimeSecondStageStatus.Over;
				_normalOver = true;
			}
			
			if (_status == SlimeSecondStageStatus.Atk) {
				_roundObject.update(dt);
			}
		}
		
		public override void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject)
		{
			createBullets(bulletObjs);
		}
		
		public override void roundStop(RoundObject roundObject)
		{
			status = SlimeSecondStageStatus.Over;
		}
		
		// 创建子弹
		private void createBullets(List<object> bulletObjs)
		{
			foreach (string tag in bulletObjs) {
				Dictionary<string, object> bulletObj = _config.dictionaryValue("bullet").dictionaryValue(tag);
				string type = bulletObj.stringValue("type");
				if (type == SlimeSecondStageTypeLine) {
					// Line tags become shot bullets fired at the tag's configured angle; sound
					// tags only play a sound and create no bullet.
					createShotBullet(bulletObj, bulletObj.floatValue("angle"));
				}
				else if (type == "shot") {
					createShotBullet(bulletObj);
				}
				else if (type == "sound") {
					soundManager.addSound("BossCounterSlimeShoot");
				}
			}
		}
	}
}
