/*
 * Base for the snake boss skills: starting one sets the boss to its walk track, and shot bullets
 * get the snake missile spine, looping track and class.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    public class SnakeSkill : StageCounter {
        public SnakeSkill() : base() {
        }

        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            var boss = this.unit as Boss;
            boss.setTrackByStatus(BossTrack.Walk, true);
        }

        /// <summary>
        /// Replaces the values written by StageCounter, including the class name that
        /// createShotBullet sets just before calling this.
        /// </summary>
        public override void updateShotBulletProperty(Dictionary<string, object> parameters) {
            parameters["nodeFixAngle"] = 0;
            parameters["bodyFixRadian"] = 0;
            parameters["spineKey"] = "eft_ammo_69";
            parameters["track"] = "ammo1";
            parameters["loop"] = true;
            parameters["className"] = "SnakeMissileBullet";
        }
    }
}
