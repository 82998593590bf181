/*
 * Line bullet that plays a "<track>_death" animation before removal when it is deleted without
 * having hit anything. The disappear flag is set after setup, cleared by a single-target contact,
 * and read in presolveDelete.
 */
namespace GamePlay {
    using UnityEngine;

    using Spine.Unity;

    public class MonkeyLineBullet : MonsterSLineBullet {
        private bool _needDisappear;
        protected override void createExtraParts() {
            base.createExtraParts();

            this.triggerSurvive(this._config);

            // Reset to false by beginContactBySingle, so only bullets that never made a
            // single-target contact take the animated removal path.
            this._needDisappear = true;
        }

        protected override void presolveDelete() {
            base.presolveDelete();

            if (this._needDisappear) {
                this._needDeleteNode = false;

                // With config track "ammo1" this plays "ammo1_death"; the returned delay times the
                // node's removal in place of the immediate delete.
                var disappearDelay = this.sa.setAnimation(ObjectConvert.toString(this._config["track"], null) + "_death", false);

                this.node.runRemoveAction(disappearDelay);
    	   }
        }

        public override void beginContactBySingle(Contact contact) {
            base.beginContactBySingle(contact);

            this._needDisappear = false;
        }
    }
}
