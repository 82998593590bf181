/*
 * Fires one looping ray bullet from the monster's "shoot" bone as soon as the effect phase starts,
 * carrying the skill config plus the source unit and skill id. When the over phase runs, it first
 * does the base over handling and then posts "MonsterRayBulletOverNotification" with the monster
 * as the object.
 */
using Hashtable = System.Collections.Hashtable;
using Vector3 = UnityEngine.Vector3;
using Dictionary = System.Collections.Generic.Dictionary<string, object>;

namespace GamePlay
{
	public class MonsterSkill275 : MonsterToHeroSkill
	{
		public MonsterSkill275()
		{
		}

		protected override void playAnimateAction()
		{
			this._effectDelay = 0f;
		}

		protected override void playEffectAction()
		{
			Monster monster = (Monster)this.unit;
			monster.track = MonsterTrack.PetSkill1;
			this._skillDelay = DictionaryConvert.floatValue<string, object>(DictionaryConvert.dictionaryValue<string, object>(this._config, "stop", null), "effectTime", 0f);
			// The bullet is created once for each effect phase, after the track and the skill
			// delay have been set.
			this.createBullet();
		}

		protected override void playOverAction()
		{
			base.playOverAction();
			this.noticeCenter.Post("MonsterRayBulletOverNotification", this.unit, null, false);
		}

		private Vector3 bulletFollowPoint()
		{
			Monster monster = (Monster)this.unit;
			return monster.sa.getBonePosition(monster.baseNode, "shoot");
		}

		private void createBullet()
		{
			Vector3 point = this.bulletFollowPoint();
			Dictionary bulletConfig = DictionaryConvert.copy<string, object>(this._config);
			bulletConfig["point"] = point;
			bulletConfig["sourceUnit"] = this.unit;
			bulletConfig["skillId"] = this.skillId;
			bulletConfig["loop"] = true;
			base.unitMgr.createUnit(UnitGroup.Bullet, "MonsterRayBullet", bulletConfig, -1);
		}
	}
}
