/*
 * Returns the caster itself when it is from the boss side. Otherwise it returns the hero whose
 * monsters list contains the caster, or null if no hero owns it.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillSelfTarget : SkillTarget
    {
        public SkillSelfTarget()
        {
        }

        public override List<Unit> getTargets()
        {
            Unit unit = dataSource.skillTargetGetUnit();
            if (unit.sourceGroup == UnitGroup.Boss)
                return new List<Unit>() { unit };
            
            //查找是哪个英雄的鸡
            var heroes = unit.baseNode.unitMgr.getUnits(UnitGroup.Hero);
            foreach (Hero hero in heroes)
            {
                if (hero.monsters.Contains(unit))
                    return new List<Unit>() { hero };
            }
            return null;
        }
    }
}
