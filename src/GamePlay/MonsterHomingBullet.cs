/*
 * Bullet that follows its target along a homing locus from config, with an optional config track
 * animation and loop flag.
 */
namespace GamePlay {
    using UnityEngine;

    using Spine;

    public class MonsterHomingBullet : MonsterBullet {
        protected override void createExtraParts() {
            base.createExtraParts();

            this.triggerLocus(this._config, LocusType.HomingFollow);

            var track = this._config.stringValue("track");

            if(track != null){
                this.sa.setAnimationForTrack(0, track, this._config.boolValue("loop"));
            }
        }
    }
}
