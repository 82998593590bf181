/*
 * Returns monster-side units. For a hero-side caster, a Monster gets itself and a Hero gets its
 * combineMonster; every other case gets the full monster list.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillMonsterTarget : SkillTarget
    {
        public SkillMonsterTarget()
        {
        }

        public override List<Unit> getTargets()
        {
            Unit unit = dataSource.skillTargetGetUnit();
            
            if (unit.sourceGroup == UnitGroup.Hero)
            {
                if (unit.group == UnitGroup.Monster)
                    return new List<Unit>() { unit };
                else if (unit.group == UnitGroup.Hero)
                    return new List<Unit>() { (unit as Hero).combineMonster };
                else
                    return unit.baseNode.unitMgr.getUnits(UnitGroup.Monster);
            }
            // Boss-side casters get the same full monster list.
            return unit.baseNode.unitMgr.getUnits(UnitGroup.Monster);
        }
    }
}
