/*
 * Non-damaging bullet that moves in a line and hops through the config "locations" list. On each
 * contact or arrival it drops a MonsterChookBombBullet at its current position and redirects
 * itself to the next location, offset by "point". When no location is left, it deletes itself.
 */
namespace GamePlay {
    using System.Collections.Generic;

    using UnityEngine;
    using Spine;

    public class MonsterChookBullet : MonsterBullet {
        /// <summary>
        /// Set in presolveContact and consumed on the next update, so the re-targeting runs there
        /// and not inside the contact callback.
        /// </summary>
        private bool _prepareCreate;
        /// <summary>
        /// Starts at 1, so the first hop goes to locations[1]; updateLocations is the only code
        /// that reads or advances it.
        /// </summary>
        private int locationIndex;

        protected override void Awake() {
            base.Awake();

            this._needUpdateFixture = true;
            this.locationIndex = 1;
        }

        protected override void createExtraParts() {
            base.createExtraParts();
            this._damageObject.damageType = DamageType.None;

            this.triggerLocus(this._config, LocusType.Line);

            if (this._config.ContainsKey("track")) {
                this.sa.setAnimationForTrack(0, ObjectConvert.toString(this._config["track"], null), this._config.boolValue("loop"));
            }
        }

        public override void update(float dt) {
            base.update(dt);

            if (this._prepareCreate) {
                this.updateLocations();

                this._prepareCreate = false;
            }
        }

        public override void arriveTarget(Skill skill) {
            this.updateLocations();
        }

        public override void presolveContact(Contact contact) {
            base.presolveContact(contact);

            this._prepareCreate = true;
        }

        private void updateLocations() {
            // The bomb is spawned before the bounds check, so the final stop also gets a bomb.
            this.triggerBomb();

            List<object> locations = this._config.listValue("locations");
            // A missing list or an index past its end ends the chain.
            if (locations == null || locationIndex >= locations.Count) {
                this.deleteLater = true;

                return;
            }

            Vector3 offsetPoint = this._config.vector3Value("point");

            Dictionary<string, object> locationDict = ObjectConvert.toDictionary(locations[locationIndex], null);
            Vector3 topOffset = this.getRoomLocationVec(locationDict);

            Vector3 targetVec = topOffset + offsetPoint;

            // A copy is made so the "targetVec" override does not change this bullet's own config.
            Dictionary<string, object> newconfig = this._config.copy<string, object>();

            newconfig["targetVec"] = targetVec;

            this.triggerLocus(newconfig, LocusType.Line);

            this.locationIndex++;
        }

        private void triggerBomb() {
            // The bomb inherits this config, with its position, source, parent node, skill id and
            // skeleton key overridden.
            Dictionary<string, object> newconfig = this._config.copy();

            newconfig["point"] = this.position;

            if (this.sourceUnit != null) {
                newconfig["sourceUnit"] = this.sourceUnit;
            }

            newconfig["parent"] = ShowTag.BattleForeSkeletonNode;

            newconfig["skillId"] = this.skillId;

            newconfig["spineKey"] = "eft_petskills_2";

            this.unitMgr.createUnit(UnitGroup.Bullet, "MonsterChookBombBullet", newconfig);
        }
    }
}
