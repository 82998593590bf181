/*
 * Electric bullet that runs three animation phases, ammo1, ammo2 and ammo3, each lasting its
 * clip's duration, and then deletes itself. Spine events from its skeleton are forwarded to
 * runAnimationEvent. The damage number stage depends on how many times any bullet of this type has
 * hit the target unit.
 */
namespace GamePlay {
    using UnityEngine;

    using Spine;
    using Spine.Unity;

    public class MonsterElectricBullet : MonsterBullet {
        private float _currentDelay;
        private float _delay;
        private MonsterElectricBulletStatus _status;

        private MonsterElectricBulletStatus status {
            get {
                return this._status;
            }
            // Unlike similar status setters here, there is no same-value guard, so assigning a
            // value restarts that phase's clip and timer.
            set {
                this._status = value;
                this._currentDelay = 0;
                if (this._status == MonsterElectricBulletStatus.Prepare) {
                    var entry = this.sa.setAnimationForTrack(0, "ammo1", false);
                    this._delay = entry.Animation.Duration;
                }
                else if (this._status == MonsterElectricBulletStatus.Move) {
                    var entry = this.sa.setAnimationForTrack(0, "ammo2", false);
                    this._delay = entry.Animation.Duration;
                }
                else if (this._status == MonsterElectricBulletStatus.Over) {
                    var entry = this.sa.setAnimationForTrack(0, "ammo3", false);
                    this._delay = entry.Animation.Duration;
                }
            }
        }

        protected override void prepareCreate() {
            base.prepareCreate();

            this._animeType = UnitAnimeType.Skeleton;
            this._animeSkeletonName = "eft_ammo_89";
            this._fixAngleType = FixAngleType.Sprite;
            this._needUpdateFixture = true;
            this._triggerDamageAnimeString = "eft_impact_38.impact1";
        }

        protected override void createNode() {
            base.createNode();

            // Subscribed once the node exists, since the skeleton state is reachable only through
            // sa after createNode.
            this.sa.state.Event += (TrackEntry trackEntry, Spine.Event e) => {
                this.runAnimationEvent(e);
            };
        }

        protected override void createExtraParts() {
            base.createExtraParts();

            this._damageObject.damageType = DamageType.multiple;
            this._checkContactSpaceStrings = null;
            this._numberObject.numberType = NumberType.Multistage;
            this.status = MonsterElectricBulletStatus.Prepare;
        }

        public override void update(float dt) {
            base.update(dt);

            if (this._status == MonsterElectricBulletStatus.Prepare) {
                this._currentDelay += dt;
                if (this._currentDelay >= this._delay) {
                    this.status = MonsterElectricBulletStatus.Move;
                }
            }
            else if (this._status == MonsterElectricBulletStatus.Move) {
                this._currentDelay += dt;
                if (this._currentDelay >= this._delay) {
                    this.status = MonsterElectricBulletStatus.Over;
                }
            }
            else if (this._status == MonsterElectricBulletStatus.Over) {
                this._currentDelay += dt;
                if (this._currentDelay >= this._delay) {
                    this.deleteLater = true;
                }
            }
        }

        public override void triggerTargetDamageByContact(Unit unit, Contact contact) {
            // The counter is stored on the target unit, not on the bullet, so it carries over
            // between different MonsterElectricBullet instances. It is read before the increment:
            // the first hit uses stage 0 and the second uses stage 1.
            var count = unit.getIntFromOtherInfo("MonsterElectricBulletDamageCount");
            unit.setOtherInfo("MonsterElectricBulletDamageCount", count + 1);
            this._numberObject.numberIndex = count;

            base.triggerTargetDamageByContact(unit, contact);
        }
    }
}
