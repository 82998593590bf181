/*
 * Runs a two-phase state machine. createExtraParts enters Prepare, which loops "ammo1" and takes
 * its wait from the config. update adds dt and switches to Move once the wait is used up. The Move
 * setter chooses the target and starts the line locus. The same-value guard means Move's setup
 * runs only once.
 */
namespace GamePlay {
    using UnityEngine;

    /// <summary>
    /// Waits "prepareTime", then aims at the current enemy's damage centre and flies straight.
    /// </summary>
    public class MonsterHiddenDragonBullet : MonsterBullet {
        private float _delay;
        private float _currentDelay;
        private MonsterHiddenDragonBulletStatus _status;

        private MonsterHiddenDragonBulletStatus status {
            get {
                return this._status;
            }
            set {
                if (this._status == value) {
                    return;
                }
                this._status = value;
                // Every status change restarts the phase timer from zero.
                this._currentDelay = 0;
                if (this._status == MonsterHiddenDragonBulletStatus.Prepare) {
                    this.sa.setAnimationForTrack(0, "ammo1", true);

                    // "ammo1" loops, so the wait is set only by "prepareTime" and not by the clip
                    // length.
                    this._delay = this._config.floatValue("prepareTime");
                }
                else if(this._status == MonsterHiddenDragonBulletStatus.Move) {
                    var enemy = this.getCurrentEnemy();
                    // With no enemy, it flies to whatever targetVec the config already has.
                    if (enemy != null) {
	                    // The z value is dropped, so the target stays on the 2D plane.
	                    var center = new Vector3(enemy.damageCenter.x , enemy.damageCenter.y);
	                    // This writes into _config itself rather than a copy, so later readers of
	                    // the config see the enemy-based targetVec.
	                    this._config["targetVec"] = center;
                    }


                    this.triggerLocus(this._config, LocusType.Line);
                }
            }
        }

        protected override void prepareCreate() {
            base.prepareCreate();

            this._needUpdateFixture = true;
            this._animeType = UnitAnimeType.Skeleton;
            this._animeSkeletonName = "eft_ammo_27";
            this._checkContactSpaceStrings = null;

            // Single-target damage is on from creation, so it also applies during Prepare.
            this._damageObject.damageType = DamageType.Single;
        }

        protected override void createExtraParts() {
            base.createExtraParts();

            this.status = MonsterHiddenDragonBulletStatus.Prepare;

        }

        public override void update(float dt) {
            base.update(dt);

            // Only Prepare keeps time. After Move begins, update does nothing beyond the base
            // logic.
            if (this._status == MonsterHiddenDragonBulletStatus.Prepare) {
                this._currentDelay += dt;
                if (this._currentDelay >= this._delay) {
                    this.status = MonsterHiddenDragonBulletStatus.Move;
                }
            }
        }
    }
}
