/*
 * Fires electric bullets from the "shoot" bone at a fixed "cooldown" interval for the whole effect
 * phase, then plays the PetSkill3 track and sets _normalOver once that delay has passed. On start
 * it sets "MonsterElectricBulletDamageCount" to 0 on each boss unit present. stop puts the monster
 * back on the PetFollow track before the base cleanup runs.
 */
using System.Collections.Generic;
using Vector3 = UnityEngine.Vector3;
using Object = System.Object;

namespace GamePlay
{
	public class MonsterSkill278 : MonsterToHeroSkill
	{
		private float _elapsed1;

		private float _cooldown;

		private int _currentCount;

		private int currentCount;

		public MonsterSkill278()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			// The cooldown is read once, so every shot in every effect phase uses the same
			// interval.
			this._cooldown = DictionaryConvert.floatValue<string, object>(parameters, "cooldown", 0f);
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			List<Unit> units = this.unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
			foreach (Unit enemy in units)
			{
				// Only bosses that exist when the skill starts are reset; bosses created later are
				// not.
				enemy.setOtherInfo("MonsterElectricBulletDamageCount", 0);
			}
		}

		protected override void playPrepareAction()
		{
			Monster monster = (Monster)this.unit;
			this._skillDelay = monster.setTrack(MonsterTrack.PetSkill1);
		}

		protected override void playAnimateAction()
		{
			this._effectDelay = 0f;
		}

		protected override void playEffectAction()
		{
			Monster monster = (Monster)this.unit;
			monster.track = MonsterTrack.PetSkill2;
			this._skillDelay = DictionaryConvert.floatValue<string, object>(DictionaryConvert.dictionaryValue<string, object>(this._config, "stop", null), "effectTime", 0f);
			// Starting the timer at the cooldown makes the first bullet fire on the first Effect
			// update instead of one interval later.
			this._elapsed1 = this._cooldown;
		}

		protected override void playOverAction()
		{
			Monster monster = (Monster)this.unit;
			this._skillDelay = monster.setTrack(MonsterTrack.PetSkill3);
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (this.skillStatus == MonsterToHeroSkill.MonsterToHeroSkillStatus.Effect)
			{
				this._elapsed1 += dt;
				// Because the timer is reset to zero, overshoot is dropped: with cooldown 0.5 and
				// 0.2-second frames, shots come on frames 1 and 4, then every third frame, so the
				// real interval is 0.6 seconds.
				if (this._elapsed1 >= this._cooldown)
				{
					this.createBullet();
					this._elapsed1 = 0f;
				}
			}
			else if (this.skillStatus == MonsterToHeroSkill.MonsterToHeroSkillStatus.Over)
			{
				// The over delay comes from the value returned by setTrack in playOverAction, and
				// reaching it sets _normalOver.
				this._currentSkillDelay += dt;
				if (this._currentSkillDelay >= this._skillDelay)
				{
					this._normalOver = true;
				}
			}
		}

		public override void stop()
		{
			Monster monster = (Monster)this.unit;
			monster.track = MonsterTrack.PetFollow;
			base.stop();
		}

		private Vector3 bulletFollowPoint()
		{
			Monster monster = (Monster)this.unit;
			return monster.sa.getBonePosition(monster.baseNode, "shoot");
		}

		private void createBullet()
		{
			Vector3 point = this.bulletFollowPoint();
			Dictionary<string, object> bulletConfig = DictionaryConvert.copy<string, object>(this._config);
			bulletConfig["point"] = point;
			bulletConfig["sourceUnit"] = this.unit;
			bulletConfig["skillId"] = this.skillId;
			base.unitMgr.createUnit(UnitGroup.Bullet, "MonsterElectricBullet", bulletConfig, -1);
			this.soundManager.addSound("MonsterCounterRedTailShoot");
		}
	}
}
