/*
 * Crack bullet spawned by MonsterCrayfishBullet. It travels in a line, damages repeatedly and
 * deletes itself on arrival.
 */
namespace GamePlay {
    using UnityEngine;

    using Spine;

    public class MonsterCrayfishCrackBullet : MonsterSLineBullet {
        public MonsterCrayfishCrackBullet() {
        }

        protected override void Awake() {
            base.Awake();

            this._needUpdateFixture = true;
        }

        protected override void createExtraParts() {
            base.createExtraParts();

            this._checkContactSpaceStrings = null;

            this._damageObject.damageType = DamageType.multiple;
            // Hits reuse the delete animation, which the spawner sets through config
            // "deleteAnimate".
            this._triggerDamageAnimeString = this._deleteAnimeString;
        }

        public override void arriveTarget(Skill skill) {
            this.deleteLater = true;
        }
    }
}
