/*
 * Line bullet that, once it has touched an enemy, been resisted or passed a contact space check,
 * spawns a fan of MonsterCrayfishCrackBullet units when it is deleted. Valid and invalid deletion
 * share one animation.
 */
namespace GamePlay {
    using System.Collections.Generic;

    using UnityEngine;

    public class MonsterCrayfishBullet : MonsterSLineBullet {
        /// <summary>
        /// Set by contact, resist and checkContactSpace, and read only in presolveDelete to decide
        /// whether cracks are spawned.
        /// </summary>
        private bool _hasContactEnemy;
        public MonsterCrayfishBullet() {
        }

        protected override void Awake() {
            base.Awake();

            this._needUpdateFixture = true;

            this._checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceOriginStrings;
        }

        public override void beginContactBySingle(Contact contact) {
            base.beginContactBySingle(contact);

            this._hasContactEnemy = true;
        }

        public override void contactResistByUnit(Unit unit) {
            base.contactResistByUnit(unit);

            this._hasContactEnemy = true;
        }

        protected override void playValidDeleteAnimate() {
            // Zeroing animatePoint before the base call changes where the delete animation is
            // placed.
            this._damageObject.animatePoint = Vector3.zero;

            base.playValidDeleteAnimate();
        }

        protected override void playInvalidDeleteAnimate() {
            // Routing invalid deletion here makes a blocked bullet look the same as a hit.
            this.playValidDeleteAnimate();
        }

        protected override void presolveDelete() {
            if (this._hasContactEnemy) {
                var crackDict = this._config.dictionaryValue("crack");

                var angles = crackDict.listValue("angle");
                var distance = crackDict.floatValue("distance").toMP();
                // One crack per entry in "crack.angle"; for example [0, 120, 240] spawns three
                // cracks. Each target is bodyCenter plus distance along that angle's direction.
                for (var i = 0; i < angles.Count; i++) {
                    var angle = angles[i].toFloat().toRadian();
                    Dictionary<string, object> newConfig = crackDict.copy<string, object>();
                    newConfig["point"] = this.position;

                    if (this.sourceUnit != null) {
                        newConfig["sourceUnit"] = this.sourceUnit;
                    }

                    newConfig["skillId"] = this.skillId;

                    newConfig["spineKey"] = "eft_ammo_119";
                    newConfig["track"] = "ammo2";
                    newConfig["loop"] = true;
                    newConfig["targetVec"] = this.bodyCenter + distance * angle.toV3();
                    newConfig["deleteAnimate"] = "eft_impact_51.impact1";
                    this.unitMgr.createUnit(UnitGroup.Bullet, "MonsterCrayfishCrackBullet", newConfig);
                }
                this.soundManager.addSound("MonsterCounterCrayfishBomb");
            }

            // Cracks are spawned before the base delete logic runs.
            base.presolveDelete();
        }

        public override bool checkContactSpace(Contact contact) {
            // Set before the base check, so the flag is raised whether or not the check returns
            // true.
            this._hasContactEnemy = true;

            return base.checkContactSpace(contact);
        }
    }
}
