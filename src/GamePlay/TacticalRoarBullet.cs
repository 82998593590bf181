/*
 * Creates a boss area bullet whose circular collider, sized by "range", deals continuous damage
 * and can block enemy bullets. It lives for 0.1. Each contact with a hero or monster posts a
 * skill-interrupt notification before the normal damage handling.
 */
using UnityEngine;
using GamePlay;

namespace GamePlay
{
	public class TacticalRoarBullet : BossBullet
	{
		public TacticalRoarBullet ()
		{

		}

		protected override void prepareCreate()
		{
			base.prepareCreate ();

			this.canResistEnemyBullet = true;
			this.maskType = BulletMaskType.BgLessEnemy;
		}

		protected override void createFixture()
		{
			// Unlike BossAreaBullet, "range" is used as the circle radius without
			// FloatConvert.toMP.
			var range = DictionaryConvert.floatValue (_config, "range");
			
			// Any existing fixtures are destroyed first, so only the circle remains.
			this.forceDestroyAllFixtures ();

			var shape = new CircleCollider2DShape (range);
			this.createFixture (shape);
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts ();

			_damageObject.damageType = DamageType.Continue;

			_checkContactSpaceStrings = null;
			_deleteAnimeType = BulletDeleteAnimeType.Valid;
			
			triggerSurvive (0.1f);
		}

		public override void triggerTargetDamageByContact (Unit unit, Contact contact)
		{
			if (unit.group == UnitGroup.Hero || unit.group == UnitGroup.Monster) {
				// The notification is posted once per qualifying contact. Other groups get only
				// the base damage handling.
				noticeCenter.Post(GamePlayNoticeDefine.MonsterSkillInterruptNotification);
			}

			base.triggerTargetDamageByContact (unit, contact);
		}
	}
}
