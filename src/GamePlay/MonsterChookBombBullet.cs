/*
 * Bomb effect that replays a randomly chosen "petskills" animation until its configured effect
 * time is used up. It then stops dealing damage, fades out over half a second and deletes itself.
 * The status setter starts each phase, and update advances phases by comparing _currentDelay with
 * _delay.
 */
namespace GamePlay {
    using UnityEngine;

    public class MonsterChookBombBullet : MonsterBullet {
        private float _currentDelay;
        private float _delay;
        private float _effectTime;
        private MonsterChookBombBulletStatus _status;

        /// <summary>
        /// Each change resets _currentDelay; a repeated value is ignored.
        /// </summary>
        private MonsterChookBombBulletStatus status {
            get {
                return this._status;
            }
            set {
                if (this._status == value) {
                    return;
                }
                this._status = value;
                this._currentDelay = 0;
                // Prepare is only a pass-through into Animate. Because the setter ignores an
                // unchanged value, update sets Prepare to leave Animate and re-enter it, which
                // restarts the sound and picks a new animation.
                if (this._status == MonsterChookBombBulletStatus.Prepare) {
                    this.status = MonsterChookBombBulletStatus.Animate;
                }
                else if (this._status == MonsterChookBombBulletStatus.Animate) {
                    this.soundManager.addSound("MonsterCounterChookBomb");

                    var animeName = "petskills" + (IntConvert.toWDRandomIndex(2) + 1);

                    var entry = this.sa.setAnimationForTrack(0, animeName, false);
                    var duration = entry.Animation.Duration;

                    this._delay = duration;
                }
                else if (this._status == MonsterChookBombBulletStatus.AttackOver) {
                    this._damageObject.damageType = DamageType.None;

                    this._delay = 0.5f;
                }
                else if (this._status == MonsterChookBombBulletStatus.Over) {
                    this.deleteLater = true;
                }
            }
        }

        public MonsterChookBombBullet() {
        }

        protected override void Awake() {
            base.Awake();

            this._needUpdateFixture = true;
        }

        protected override void createNode() {
            base.createNode();

            // For example, a radius of 7 gives a node scale of 2.
            var radius = this._config.floatValue("radius");

            this.node.scale = radius / 3.5f;
        }

        protected override void createExtraParts() {
            base.createExtraParts();

            this._damageObject.damageType = DamageType.multiple;
            this._deleteAnimeType = BulletDeleteAnimeType.None;
            this._checkContactSpaceStrings = null;

            // The default of Mathf.Epsilon means that without config one play brings it below
            // zero, so the bomb plays once.
            this._effectTime = this._config.floatValue("effectTime", Mathf.Epsilon);

            this.status = MonsterChookBombBulletStatus.Prepare;
        }

        public override void update(float dt) {
            base.update(dt);

            if (this._status == MonsterChookBombBulletStatus.Animate) {
                this._currentDelay += dt;
                if (this._currentDelay >= this._delay) {
                    // Example with effectTime 2 and a duration of 0.8: 1.2 and 0.4 remain, so it
                    // replays twice; the third play gives -0.4, and it moves to AttackOver.
                    this._effectTime -= this._delay;
                    if (this._effectTime < 0) {
                        this.status = MonsterChookBombBulletStatus.AttackOver;
                    }
                    else {
                        this.status = MonsterChookBombBulletStatus.Prepare;
                    }

                }
            }
            else if (this._status == MonsterChookBombBulletStatus.AttackOver) {
                this._currentDelay += dt;
                // Linear fade over the 0.5 s delay; at 0.25 s the alpha is 0.5, and the clamp
                // stops it going below 0.
                var alpha = Mathf.Clamp01(1 - this._currentDelay / this._delay);

                this.sa.opacity = alpha;

                if (this._currentDelay >= this._delay) {
                    this.status = MonsterChookBombBulletStatus.Over;
                }
            }
        }
    }
}
