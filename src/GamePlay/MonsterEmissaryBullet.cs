/*
 * Destructible summoned object with health from config. It plays ammo2 to appear, loops ammo3 for
 * "stayTime", plays ammo4 to vanish and then deletes itself. A separate hurt status plays ammo5
 * once when it takes damage during Stay, then returns to the ammo3 loop. Both setters use the
 * animation duration returned by setAnimation as the next timer length.
 */
namespace GamePlay{
    using UnityEngine;

    public class MonsterEmissaryBullet : MonsterBullet {
        private float _currentDelay;
        private float _delay;
        private float _currentHurtDelay;
        private float _hurtDelay;
        private MonsterEmissaryBulletStatus _status;
        /// <summary>
        /// Runs on its own timer, _currentHurtDelay, alongside the main status.
        /// </summary>
        private MonsterEmissaryBulletHurtStatus _hurtStatus;

        private MonsterEmissaryBulletStatus status {
            get {
                return this._status;
            }
            set {
                // A repeated value is ignored, so it does not reset _currentDelay.
                if (this._status == value) {
                    return;
                }
                this._status = value;
                this._currentDelay = 0;
                if (this._status == MonsterEmissaryBulletStatus.Prepare) {
                    this._delay = this.sa.setAnimation("ammo2", false);
                }
                else if (this._status == MonsterEmissaryBulletStatus.Stay) {
                    this._delay = this._config.floatValue("stayTime");
                    // Entering Stay also starts the looping idle through the hurt status.
                    this.hurtStatus = MonsterEmissaryBulletHurtStatus.Stay;
                }
                else if (this._status == MonsterEmissaryBulletStatus.Disappear) {
                    this._delay = this.sa.setAnimation("ammo4", false);
                }
                else if(this._status == MonsterEmissaryBulletStatus.Over) {
                    this.deleteLater = true;
                }
            }
        }

        private MonsterEmissaryBulletHurtStatus hurtStatus {
            get {
                return this._hurtStatus;
            }
            set {
                // Because of this guard, a hit taken while already Hurt does not restart ammo5;
                // its timer keeps running.
                if (this._hurtStatus == value) {
                    return;
                }
                this._hurtStatus = value;
                this._currentHurtDelay = 0;
                if (this._hurtStatus == MonsterEmissaryBulletHurtStatus.Stay) {
                    this.sa.setAnimation("ammo3", true);
                }
                else if(this._hurtStatus == MonsterEmissaryBulletHurtStatus.Hurt) {
                    this._hurtDelay = this.sa.setAnimation("ammo5", false);
                }
            }
        }

        protected override void Awake() {
            base.Awake();

            this._needUpdateFixture = true;
        }

        protected override void prepareCreate() {
            base.prepareCreate();

            this._deleteAnimeType = BulletDeleteAnimeType.None;
            this._damageObject.damageType = DamageType.multiple;

            // The health value seeds the lives that base damage handling uses.
            this._currentLives = this._config.floatValue("health");

            // Through MonsterBullet.originLayer, LessHero selects the
            // SpecialAttackBulletIgnoreSpecial layer.
            this.maskType = BulletMaskType.LessHero;
            this.dependSource = true;
        }

        /// <summary>
        /// Left empty, so this class builds no fixture of its own.
        /// </summary>
        protected override void createFixture() {
        }

        protected override void createExtraParts() {
            base.createExtraParts();
            this._checkContactSpaceStrings = null;

            this.status = MonsterEmissaryBulletStatus.Prepare;
        }

        public override void update(float dt) {
            base.update(dt);

            // Once deletion is pending, neither the main phases nor the hurt timer advance.
            if (this.deleteLater) {
                return;
            }

            if (this._status == MonsterEmissaryBulletStatus.Prepare) {
                this._currentDelay += dt;
                if (this._currentDelay >= this._delay) {
                    this.status = MonsterEmissaryBulletStatus.Stay;
                }
            }
            else if (this._status == MonsterEmissaryBulletStatus.Stay) {
                this._currentDelay += dt;
                if (this._currentDelay >= this._delay) {
                    this.status = MonsterEmissaryBulletStatus.Disappear;
                }
            }
            else if (this._status == MonsterEmissaryBulletStatus.Disappear) {
                this._currentDelay += dt;
                if (this._currentDelay >= this._delay) {
                    this.status = MonsterEmissaryBulletStatus.Over;
                }
            }

            // Checked every frame apart from the main phase, so a hurt play can finish during any
            // phase.
            if (this._hurtStatus == MonsterEmissaryBulletHurtStatus.Hurt) {
                this._currentHurtDelay += dt;
                if (this._currentHurtDelay >= this._hurtDelay) {
                    this.hurtStatus = MonsterEmissaryBulletHurtStatus.Stay;
                }
            }
        }

        public override bool hurtWithObj(HurtObj obj) {
           var hurt = base.hurtWithObj(obj);

            // Only damage that the base accepted, taken in Stay and before deletion, triggers the
            // hurt play.
            if(hurt && !this.deleteLater && this.status == MonsterEmissaryBulletStatus.Stay){
                this.hurtStatus = MonsterEmissaryBulletHurtStatus.Hurt;
            }

            return hurt;
        }
    }

}
