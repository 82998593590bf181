/*
 * For a boss-side caster, returns the other bosses by removing the caster from a copied boss list.
 * Hero-side and all other casters get null.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillPartnerTarget : SkillTarget
    {
        public SkillPartnerTarget()
        {
        }

        public override List<Unit> getTargets()
        {
            Unit unit = dataSource.skillTargetGetUnit();
            if (unit.sourceGroup == UnitGroup.Hero)
            {
                return null;
            }
            else if (unit.sourceGroup == UnitGroup.Boss)
            {
                List<Unit> units = ListConvert.copy(unit.baseNode.unitMgr.getUnits(UnitGroup.Boss));
                units.Remove(unit);
                return units;
            }
            return null;
        }
    }
}
