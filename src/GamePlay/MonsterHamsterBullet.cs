/*
 * Two-phase bullet: it plays ammo1 once with damage off, then loops ammo2, turns on single-target
 * damage and starts moving in a line.
 */
namespace GamePlay {
    using UnityEngine;

    public class MonsterHamsterBullet : MonsterBullet {
        private float _currentDelay;
        private float _delay;
        private MonsterHamsterBulletStatus _status;

        /// <summary>
        /// Setter only; update reads _status directly. There is no same-value guard, so reassigning
        /// a value restarts it.
        /// </summary>
        private MonsterHamsterBulletStatus status {
            set {
                this._status = value;
                this._currentDelay = 0;
                if (this._status == MonsterHamsterBulletStatus.Prepare) {
                    this._delay = this.sa.setAnimation("ammo1", false);
                    // Damage stays off until launch, so the opening play cannot hit.
                    this._damageObject.damageType = DamageType.None;
                }
                else if (this._status == MonsterHamsterBulletStatus.Stay) {
                    this.sa.setAnimationForTrack(0, "ammo2", true);

                    this._damageObject.damageType = DamageType.Single;

                    // Movement starts only when Stay begins, after the opening play ends.
                    this.triggerLocus(this._config, LocusType.Line);
                }
            }
        }

        protected override void prepareCreate() {
            base.prepareCreate();

            this._animeType = UnitAnimeType.Skeleton;
            this._animeSkeletonName = "eft_ammo_25";
            this._deleteAnimeString = "eft_impact_108.impact1";
            this._needUpdateFixture = true;
        }

        protected override void createExtraParts() {
            base.createExtraParts();

            this.status = MonsterHamsterBulletStatus.Prepare;
        }

        public override void update(float dt) {
            base.update(dt);

            if (this._status == MonsterHamsterBulletStatus.Prepare) {
                this._currentDelay += dt;
                if (this._currentDelay >= this._delay) {
                    this.status = MonsterHamsterBulletStatus.Stay;
                }
            }
        }
    }
}
