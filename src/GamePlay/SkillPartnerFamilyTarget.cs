/*
 * Finds allies. A hero-side Monster caster gets the heroes sorted by current lives, highest first;
 * a boss-side caster gets the boss list, including itself.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillPartnerFamilyTarget : SkillTarget
    {
        public SkillPartnerFamilyTarget()
        {
        }

        public override List<Unit> getTargets()
        {
            Unit unit = dataSource.skillTargetGetUnit();
            if (unit.sourceGroup == UnitGroup.Hero)
            {
                List<Unit> targets = new List<Unit>();
                if (unit.group == UnitGroup.Monster)
                {
                    List<Unit> heroes = ListConvert.copy(unit.baseNode.unitMgr.getUnits(UnitGroup.Hero));
                    sortUnits(heroes);
                    targets.AddRange(heroes);
                }
                // A hero-side caster that is not a Monster gets an empty list.
                return targets;
            }
            else if (unit.sourceGroup == UnitGroup.Boss)
            {
                return unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
            }
            // Casters from any other side get null.
            return null;
        }

        private void sortUnits(List<Unit> units)
        {
            units.Sort((u1, u2) =>
            {
                return u1.currentLives.CompareTo(u2.currentLives) * -1;
            });
        }
    }
}
