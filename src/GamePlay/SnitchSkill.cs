/*
 * Gives the Snitch skills their shot and aim bullet look. Both use the same spine key and looping
 * ammo track with no angle offsets, and the class name set by the caller is left unchanged.
 */
using System.Collections.Generic;

namespace GamePlay {
    public class SnitchSkill : StageCounter {
        public SnitchSkill() : base() {
        }
        
        public override void updateShotBulletProperty(Dictionary<string, object> parameters) {
            parameters["nodeFixAngle"] = 0;
            parameters["bodyFixRadian"] = 0;
            parameters["spineKey"] = "eft_ammo_7";
            parameters["track"] = "ammo1";
            parameters["loop"] = true;
        }

        public override void updateAimBulletProperty(Dictionary<string, object> parameters) {
            parameters["nodeFixAngle"] = 0;
            parameters["bodyFixRadian"] = 0;
            parameters["spineKey"] = "eft_ammo_7";
            parameters["track"] = "ammo1";
            parameters["loop"] = true;
        }
    }
}
