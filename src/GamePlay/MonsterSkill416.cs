/*
 * Runs a dash that ends in a strike. In the animate phase the monster moves along a Line locus at
 * radian 0 and damages what it touches, and the first contact switches the skill to its effect
 * phase. The effect phase stops the dash, plays PetSkill1 and spawns a ToadWarriorOnePunchBullet,
 * which the over phase marks for deletion.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class MonsterSkill416 : MonsterToHeroSkill
    {
        Unit _bulletUnit;
        public MonsterSkill416()
        {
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
            // The animate phase never ends on its own timer. It ends on contact in
            // triggerTargetDamageByContact, or in update when the monster leaves its leave box.
            _effectDelay = float.MaxValue;
            _damageObject.damageType = DamageType.multiple;
            _damageObject.damageFrequency = _config.floatValue("damageDelay", 1.0f);
            _config["targetRadian"] = 0;
            unit.triggerFixNextFuncLocus(_config, LocusType.Line);
        }

        protected override void playEffectAction()
        {
            Monster monster = (Monster)unit;
            _skillDelay = monster.setTrack(MonsterTrack.PetSkill1);
            _damageObject.damageType = DamageType.None;
            unit.removeFixNextFuncLocus();

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // The strike bullet reads the "slash" part of numberConfig, while getNumberConfig
            // hands out only the "dash" part.
            parameters["number"] = numberConfig.dictionaryValue("slash");
            parameters["sourceUnit"] = unit;
            parameters["skillId"] = skillId;
            _bulletUnit = unitMgr.createUnit(UnitGroup.Bullet, "ToadWarriorOnePunchBullet", parameters);
        }

        protected override void playOverAction()
        {
            base.playOverAction();
            _damageObject.damageType = DamageType.None;
            unit.removeFixNextFuncLocus();
            if (_bulletUnit != null)
            {
                // The bullet is marked for deletion and the reference is cleared, so a second over
                // call leaves it alone.
                _bulletUnit.deleteLater = true;
                _bulletUnit = null;
            }
        }

        public override void update(float dt)
        {
            base.update(dt);
            // Position is checked only while dashing; once in Effect or Over it no longer matters
            // here.
            if (skillStatus == MonsterToHeroSkillStatus.Animate)
            {
                if (!unit.getLeaveBox().Contains(unit.position))
                {
                    // 跳过动作
                    skillStatus = MonsterToHeroSkillStatus.Over;
                }
            }
        }

        public override void triggerTargetDamageByContact(Unit unit, Contact contact)
        {
            base.triggerTargetDamageByContact(unit, contact);
            // Any contact during the dash forces the effect phase at once.
            skillStatus = MonsterToHeroSkillStatus.Effect;
        }

        public override Dictionary<string, object> getNumberConfig()
        {
            return base.getNumberConfig().dictionaryValue("dash");
        }
    }
}
