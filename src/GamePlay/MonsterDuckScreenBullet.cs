/*
 * Duck screen bullet, set up in prepareCreate and given a lifetime in createExtraParts. It plays
 * its skeleton animation once, and each damaging contact picks one of two impact animations.
 */
namespace GamePlay {
    using UnityEngine;

    using Spine;

    /// <summary>
    /// Screen-wide effect that lasts exactly one "petskills1" play and deals Continue-type damage.
    /// </summary>
    public class MonsterDuckScreenBullet : MonsterBullet {
        public MonsterDuckScreenBullet() {
        }

        protected override void Awake() {
            base.Awake();

            this._needUpdateFixture = true;
        }

        protected override void prepareCreate() {
            base.prepareCreate();
            this._deleteAnimeType = BulletDeleteAnimeType.None;

            this._damageObject.damageType = DamageType.Continue;
            this._checkContactSpaceStrings = null;

            this._animeSkeletonName = "eft_petskills_32";
        }

        protected override void createExtraParts() {
            base.createExtraParts();

            var entry = this.sa.setAnimationForTrack(0, "petskills1", false);

            var delay = entry.Animation.Duration;

            // The lifetime is the animation's own duration, so the bullet ends when the play
            // finishes.
            this.triggerSurvive(delay);
        }


        protected override Spine.Unity.SkeletonAnimation playTriggerTargetDamageAnimate(Contact contact) {
            // The impact animation is chosen again for each contact, by the sign of a random
            // value.
            this._triggerDamageAnimeString = FloatConvert.toCCRandomMINUS11(1f) > 0 ? "eft_impact_71.impact1" : "eft_impact_71.impact2";

            return base.playTriggerTargetDamageAnimate(contact);
        }
    }
}
