/*
 * Blade hit driven by a three-phase status. In Prepare it stays hidden, without fixture updates,
 * and is pinned each frame to a bone of the skeleton in config "skeletonNode" for 0.4 s. Attack
 * shows it and turns fixture updates on for the length of the config track animation. Over marks
 * it for deletion.
 */
namespace GamePlay {
    using UnityEngine;

    using Spine.Unity;
    using Spine;

    public class MonsterCockWarriorBladeBullet : MonsterBullet {
        private float _currentDelay;
        private float _attackDelay;
        private float _delay;
        private MonsterCockWarriorBladeBulletStatus _status;

        /// <summary>
        /// Each change resets _currentDelay and sets _delay for the new phase; a repeated value is
        /// ignored.
        /// </summary>
        private MonsterCockWarriorBladeBulletStatus status {
            get {
                return this._status;
            }
            set {
                if (this._status == value) {
                    return;
                }
                this._status = value;
                this._currentDelay = 0;
                if (this._status == MonsterCockWarriorBladeBulletStatus.Prepare) {
                    this._delay = this._attackDelay;

                    this.node.visible = false;

                    // Turning fixture updates off while hidden, and back on in Attack, limits hits
                    // to the Attack window.
                    this.needUpdateFixture = false;
                }
                else if (this._status == MonsterCockWarriorBladeBulletStatus.Attack) {
                    var entry = this.sa.setAnimationForTrack(0, ObjectConvert.toString(this._config["track"], null), this._config.boolValue("loop"));

                    var duration = entry.Animation.Duration;

                    this._delay = duration;

                    this.node.visible = true;

                    this.needUpdateFixture = true;
                }
                else if (this._status == MonsterCockWarriorBladeBulletStatus.Over) {
                    this.deleteLater = true;
                }
            }
        }

        public MonsterCockWarriorBladeBullet() {
        }

        protected override void Awake() {
            base.Awake();

            this._needUpdateFixture = true;
        }

        /// <summary>
        /// Left empty, so this class builds no fixture of its own.
        /// </summary>
        protected override void createFixture() {
        }


        protected override void createExtraParts() {
            base.createExtraParts();

            this._damageObject.damageType = DamageType.multiple;
            this._deleteAnimeType = BulletDeleteAnimeType.None;
            // The impact animation suffix is chosen once per blade, so every hit by this blade
            // uses the same one.
            this._triggerDamageAnimeString = "eft_impact_59.impact" + (IntConvert.toWDRandomIndex(3) + 1);
            this._checkContactSpaceStrings = null;

            this._attackDelay = 0.4f;

            this.status = MonsterCockWarriorBladeBulletStatus.Prepare;
        }

        public override void update(float dt) {
            base.update(dt);

            // Once deletion is pending, bone following and phase timing stop.
            if (this.deleteLater) {
                return;
            }

            if (this.status == MonsterCockWarriorBladeBulletStatus.Prepare) {
                // The blade is moved to the bone on every Prepare frame, so it follows the
                // animated skeleton until the attack starts.
                var skeletonNode = this._config["skeletonNode"] as SkeletonAnimation;

                var pos = skeletonNode.getBonePosition(this.baseNode, ObjectConvert.toString(this._config["bone"], null));

                var vec3 = pos;

                this.setBodyPosition(vec3);

                this._currentDelay += dt;

                if (this._currentDelay >= this._delay) {
                    this.status = MonsterCockWarriorBladeBulletStatus.Attack;
                }
            }
            else if (this.status == MonsterCockWarriorBladeBulletStatus.Attack) {
                this._currentDelay += dt;

                if (this._currentDelay >= this._delay) {
                    this.status = MonsterCockWarriorBladeBulletStatus.Over;
                }
            }

            if (this._currentDelay >= this._delay) {
                this.deleteLater = true;
            }
        }
    }
}
