/*
 * Makes the monster itself the weapon: during the effect phase it follows targets on a
 * DirectFollow locus and deals repeated damage, and each hit spawns an impact animation.
 * startWithUnit stops following and movement and zeroes rotation, and stop restores following.
 */
using UnityEngine;


namespace GamePlay
{
    public class MonsterSkill412 : MonsterToHeroSkill
    {

        public MonsterSkill412()
        {
        }

        public override void initialize(System.Collections.Generic.Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _stopSkillByOver = false;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            Monster monster = (Monster)this.unit;
            monster.isFollow = false;
            monster.removeLinearVelocity();
            monster.node.rotation = 0;
        }

        public override void stop()
        {
            Monster monster = (Monster)unit;
            monster.isFollow = true;
            base.stop();
        }

        protected override void playAnimateAction()
        {
            Monster monster = (Monster)unit;
            _effectDelay = monster.setTrack(MonsterTrack.PetSkill1);
        }

        protected override void playEffectAction()
        {
            Monster monster = (Monster)unit;
            monster.track = MonsterTrack.PetSkill2;
            _skillDelay = _config.dictionaryValue("stop").floatValue("effectTime", 0.0f);

            // Damage is only live between the effect and over phases; the over phase sets it back
            // to None and removes the locus.
            _damageObject.damageType = DamageType.multiple;
            // Repeated hits are spaced by damageDelay seconds, or one second by default.
            _damageObject.damageFrequency = _config.floatValue("damageDelay", 1.0f);
            // These keys are written into _config itself rather than a copy, so they stay set on
            // it after this call.
            _config["needCheckTarget"] = true;
            _config["removeLinearVelocityByNoTarget"] = true;
            unit.triggerFixNextFuncLocus(_config, LocusType.DirectFollow);
        }

        protected override void playOverAction()
        {
            Monster monster = (Monster)unit;
            _skillDelay = monster.setTrack(MonsterTrack.PetSkill3);

            _damageObject.damageType = DamageType.None;
            monster.removeFixNextFuncLocus();
        }

        protected override void updateEffect(float dt)
        {
            base.updateEffect(dt);
        }

        public override void addDamageUnit(DamageUnitObject parameters)
        {
            base.addDamageUnit(parameters);
            Spine.Unity.SkeletonAnimation sa;
            sa = cacheMgr.getSkeletonAnimationForKey("eft_impact_105");
            // The impact effect is added to the monster's parent one zOrder above the monster, so
            // it draws over the monster.
            unit.node.parent.addChild(sa, unit.node.zOrder + 1);
            sa.runRemoveActionByAnimation("impact" + (IntConvert.toCCRandomIndex(2) + 1));
            Vector3 point = parameters.cts.contactPoint;
            // A contact point equal to the zero vector is treated as missing and replaced by the
            // hit unit's position.
            if (point.Equals(Vector3.zero))
            {
                point = parameters.cts.otherUnit.position;
            }
            sa.position = point;
        }
    }
}
