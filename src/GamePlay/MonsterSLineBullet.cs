/*
 * Base straight-line monster bullet. It starts a Line locus from config, can spin at
 * "angularSpeed", can take its delete animation type from config as an int, and can play a config
 * track.
 */
namespace GamePlay {
    using UnityEngine;

    using Spine;

    public class MonsterSLineBullet : MonsterBullet {
        /// <summary>
        /// True only when a nonzero angularSpeed was applied; it decides whether update realigns
        /// the angle each frame.
        /// </summary>
        private bool _hasRotate;

        protected override void createExtraParts() {
            base.createExtraParts();

            this.triggerLocus(this._config, LocusType.Line);

            var angularSpeed = this._config.floatValue("angularSpeed");
            if (!angularSpeed.isZero()) {
                this.updateAngularVelocity(angularSpeed);
                this._hasRotate = true;
            }

            if (this._config.ContainsKey("deleteAnimeType")) {
                // The config int is cast straight to the enum, so the stored number must match an
                // enum value.
                this._deleteAnimeType = (BulletDeleteAnimeType)this._config.intValue("deleteAnimeType");
            }

            var track = this._config.stringValue("track");
            if(track != null){
                this.sa.setAnimationForTrack(0, track, this._config.boolValue("loop"));
            }
        }

        public override void update(float dt) {
            base.update(dt);

            if (this._hasRotate) {
                // Keeps the displayed angle in line with the spinning body.
                this.fixAngleByBody();
            }
        }
    }
}
