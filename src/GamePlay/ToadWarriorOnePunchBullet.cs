/*
 * A punch hitbox that reuses its source unit's skeleton, moves to the source's body center before
 * each base mid update, and deals continuous damage with multistage numbers. updateDamageIndex
 * clears earlier contacts and damaged units so the next punch can hit the same targets again, and
 * it advances the number index, which stays one behind damageIndex.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace GamePlay {
	public class ToadWarriorOnePunchBullet : MonsterBullet {
		public int damageIndex;

        public ToadWarriorOnePunchBullet() {}

		override protected void prepareCreate() {
			base.prepareCreate();

			_needUpdateFixture = true;

            _skeletonBody.unitNode = sourceUnit.node;
			_skeletonBody.name = "punch";
			_skeletonBody.prepareTime = 0.05f;

			_animeType = UnitAnimeType.None;

			sa = sourceUnit.sa;

			_deleteAnimeType = BulletDeleteAnimeType.None;
			_checkContactSpaceStrings = null;

			canResistEnemyBullet = true;
		}

		override protected void createExtraParts() {
			base.createExtraParts();

			setBodyPosition(sourceUnit.bodyCenter);

			_damageObject.damageType = DamageType.Continue;
			_numberObject.numberType = NumberType.Multistage;
		}

		override public void midUpdate(float dt) {
			setBodyPosition(sourceUnit.bodyCenter);
			base.midUpdate(dt);
		}

		public void updateDamageIndex() {
			_damageObject.deleteContact();
			_damageObject.deleteDamageUnit();
			damageIndex++;
			_numberObject.numberIndex = damageIndex - 1;
		}
	}
}
