/*
 * Makes the boss kill itself when the skill starts. When config has both "cure" and "sourceUnit",
 * the skill also spawns a cure bullet at the boss position and hides the boss.
 */
using UnityEngine;
using Spine;

namespace GamePlay
{
    public class SuicideSkill : StageCounter
    {
        public SuicideSkill()
        {
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            Boss boss = (Boss)this.unit;
            boss.suicide();
            //创建治疗子弹
            if (_config.ContainsKey("cure" ) && _config.ContainsKey("sourceUnit"))
            {
                // Writes into _config itself rather than a copy, so these keys stay in the config.
                _config["skillId"] = Skill.UnknownId;
                _config["point"] = this.unit.position;
                unitMgr.createUnit(UnitGroup.Bullet, "PomponCureBullet", _config);
                boss.visible = false;
            }
        }
    }
}
