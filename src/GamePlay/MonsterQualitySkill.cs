/*
 * Keeps a monster in a quality-skill state for as long as the skill runs. startWithUnit sets it to
 * AttackNone, blocks its follow attack and disables hero skills in the skill box, and stop undoes
 * all three. The block goes through the disableAttack setter, whose equality check keeps the
 * disableCounterCount increment and decrement paired.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

namespace GamePlay
{
    public class MonsterQualitySkill : MonsterGroupSkill
    {
        #region  变量

        private bool _disableAttack;

        #endregion
        #region 构造析构

        public MonsterQualitySkill()
        {

        }
        #endregion
        #region 属性

        protected bool disableAttack
        {
            get
            {
                return this._disableAttack;
            }
            set
            {
                // Repeated sets are ignored, so a stop without a prior start changes nothing here
                // and the counter is never decremented twice.
                if(this._disableAttack == value)
                {
                    return;
                }
                this._disableAttack = value;

                var proxiedMonster = (Monster)this.unit;

                if(this._disableAttack)
                {
                    var followAttackSkillData = proxiedMonster.monsterData.getSkillDataByName(UnitSkill.FollowAttack);
                    if(followAttackSkillData != null)
                    {
                        // Combiner follow attacks are toggled in the skill box and other non-prop
                        // ones through disableCounterCount; prop skills are left untouched.
                        if(followAttackSkillData.combinerSkill)
                        {
                            this.skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
                        }
                        else if (!followAttackSkillData.propSkill)
                        {
                            proxiedMonster.disableCounterCount += 1;
                        }
                    }

                }
                else
                {
                    var followAttackSkillData = proxiedMonster.monsterData.getSkillDataByName(UnitSkill.FollowAttack);
                    if(followAttackSkillData != null)
                    {
                        if(followAttackSkillData.combinerSkill)
                        {
                            this.skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);
                        }
                        else if (!followAttackSkillData.propSkill)
                        {
                            proxiedMonster.disableCounterCount -= 1;
                        }
                    }
                }

            }
        }
        #endregion
        #region 方法    

        public override void initialize(Dictionary<string,object> parameters)
        {
            base.initialize(parameters);

            //初始化启用技能材料
            this.skillId = DictionaryConvert.intValue<string,object>(this._config,"skillId");
            // The "as" cast leaves skillData null if the entry is not a MutableSkillData.
            this.skillData = this._config["skillData"] as MutableSkillData;
            this.tag = CommonDefine.MonsterQualitySkill;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            var proxiedMonster = (Monster)this.unit;
            // Attacks stay off for the whole skill; stop sets the status back.
            proxiedMonster.status = MonsterStatus.AttackNone;

            this.disableAttack = true;

            // Hero skills stay disabled until stop re-enables them.
            this.skillBox.updateSkillBoxOption(SkillBoxOption.DisableHeroSkill);
            
        }


        public override void stop()
        {
            this.disableAttack = false;

            var proxiedMonster = (Monster)this.unit;

            // Normal is the default; combiner pets are then moved on to Counter.
            proxiedMonster.status = MonsterStatus.Normal;

            var followAttackSkillData = proxiedMonster.monsterData.getSkillDataByName(UnitSkill.FollowAttack);
            if(followAttackSkillData != null && followAttackSkillData.combinerSkill)
            {
                proxiedMonster.status = MonsterStatus.Counter;
            }

            this.skillBox.updateSkillBoxOption(SkillBoxOption.EnableHeroSkill);

            // The base stop runs last, after the monster and skill box are restored.
            base.stop();
        }


        #endregion

    }
}
