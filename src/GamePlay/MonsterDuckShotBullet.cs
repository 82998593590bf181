/*
 * Multi-hit straight-line shot. The config "index" selects both the looping animation and the
 * stage of the damage number.
 */
namespace GamePlay {
    using UnityEngine;

    using Spine;

    public class MonsterDuckShotBullet : MonsterSLineBullet {
        public MonsterDuckShotBullet() {
        }

        protected override void Awake() {
            base.Awake();

            this._needUpdateFixture = true;
        }

        protected override void prepareCreate() {
            base.prepareCreate();

            this._deleteAnimeType = BulletDeleteAnimeType.None;
            this._damageObject.damageType = DamageType.multiple;
            this._numberObject.numberType = NumberType.Multistage;
            this._animeSkeletonName = "eft_ammo_143";
            // The impact animation is picked once here, so every hit from one shot shares it.
            this._triggerDamageAnimeString = FloatConvert.toCCRandomMINUS11(1f) > 0 ? "eft_impact_73.impact1" : "eft_impact_73.impact2";
        }

        protected override void createExtraParts() {
            base.createExtraParts();

            var index = this._config.intValue("index");
            // For example, index 3 gives "ammo3" and number stage 2; index 0 or below gives stage
            // 0.
            this._numberObject.numberIndex = Mathf.Max(0, index-1);

            this.sa.setAnimationForTrack(0, "ammo" + index, true);
        }
    }
}
