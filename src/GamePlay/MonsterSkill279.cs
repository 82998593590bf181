/*
 * Throws MonsterSpearBullet bullets in one of two modes chosen by "prepareShoot". With it set, the
 * prepare phase plays PetSkill3, the animate phase plays PetSkill4 and throws a first bullet with
 * number index 0, and the effect phase throws a second bullet with index 1. Without it, the
 * animate phase switches straight to Effect and a single bullet is thrown with index 0. Skill box
 * items are disabled from start until stop, and bullets aim right or left according to the
 * monster's facing.
 */
using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;
using Vector3 = UnityEngine.Vector3;

namespace GamePlay
{
	public class MonsterSkill279 : MonsterToHeroSkill
	{
		private float _elapsed1;

		private bool _prepareShoot;

		public MonsterSkill279()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			this._prepareShoot = DictionaryConvert.boolValue<string, object>(parameters, "prepareShoot", false);
			this._numberObject.numberType = NumberType.Multistage;
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			// Paired with the EnableItem call in stop, which runs before the base stop.
			this.skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
		}

		public override void stop()
		{
			this.skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);
			base.stop();
		}

		protected override void playPrepareAction()
		{
			Monster monster = (Monster)this.unit;
			// The monster stops following and moving and has its rotation reset to 0 before the
			// prepare animation; following resumes only in playOverAction.
			monster.isFollow = false;
			monster.removeLinearVelocity();
			monster.node.rotation = 0f;
			if (this._prepareShoot)
			{
				this._skillDelay = monster.setTrack(MonsterTrack.PetSkill3);
			}
			else
			{
				this._skillDelay = monster.setTrack(MonsterTrack.PetSkill1);
			}
		}

		protected override void playAnimateAction()
		{
			if (this._prepareShoot)
			{
				Monster monster = (Monster)this.unit;
				this._effectDelay = monster.setTrack(MonsterTrack.PetSkill4);
				this.createPrepareBullet();
			}
			else
			{
				this._effectDelay = 0f;
				// Without a prepare shot, the animate phase moves to Effect at once with no delay.
				base.skillStatus = MonsterToHeroSkill.MonsterToHeroSkillStatus.Effect;
			}
		}

		protected override void playEffectAction()
		{
			Monster monster = (Monster)this.unit;
			this._skillDelay = monster.setTrack(MonsterTrack.PetSkill2);
			this.createBullet();
		}

		protected override void playOverAction()
		{
			Monster monster = (Monster)this.unit;
			monster.isFollow = true;
			base.playOverAction();
		}

		private Vector3 bulletFollowPoint()
		{
			Monster monster = (Monster)this.unit;
			return monster.sa.getBonePosition(monster.baseNode, "shoot");
		}

		private void createPrepareBullet()
		{
			Vector3 point = this.bulletFollowPoint();
			Monster monster = (Monster)this.unit;
			Dictionary<string, object> bulletConfig = DictionaryConvert.copy<string, object>(this._config);
			// The index is set before getNumberConfig is called and is also passed as
			// "bulletIndex".
			this._numberObject.numberIndex = 0;
			bulletConfig["number"] = this._numberObject.getNumberConfig();
			bulletConfig["point"] = point;
			bulletConfig["sourceUnit"] = this.unit;
			bulletConfig["skillId"] = this.skillId;
			// A scaleX of 0 or less counts as facing left (pi radians), and a positive scaleX
			// faces right (0).
			bulletConfig["targetRadian"] = ((monster.node.scaleX <= 0f) ? FC.PI : 0f);
			bulletConfig["bulletIndex"] = this._numberObject.numberIndex;
			base.unitMgr.createUnit(UnitGroup.Bullet, "MonsterSpearBullet", bulletConfig, -1);
			this.soundManager.addSound("MonsterCounterToadKnight");
		}

		private void createBullet()
		{
			Vector3 point = this.bulletFollowPoint();
			Monster monster = (Monster)this.unit;
			Dictionary<string, object> bulletConfig = DictionaryConvert.copy<string, object>(this._config);
			// With a prepare shot this is the second bullet and uses index 1; otherwise it is the
			// only bullet and uses index 0.
			this._numberObject.numberIndex = ((!this._prepareShoot) ? 0 : 1);
			bulletConfig["number"] = this._numberObject.getNumberConfig();
			bulletConfig["point"] = point;
			bulletConfig["sourceUnit"] = this.unit;
			bulletConfig["skillId"] = this.skillId;
			bulletConfig["targetRadian"] = ((monster.node.scaleX <= 0f) ? FC.PI : 0f);
			bulletConfig["bulletIndex"] = this._numberObject.numberIndex;
			base.unitMgr.createUnit(UnitGroup.Bullet, "MonsterSpearBullet", bulletConfig, -1);
			this.soundManager.addSound("MonsterCounterToadKnight");
		}
	}
}
