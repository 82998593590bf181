/*
 * Returns heroes that have no combined monster, chosen according to the caster's side and group.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillHeroTarget : SkillTarget
    {
        public SkillHeroTarget()
        {
        }

        public override List<Unit> getTargets()
        {
            List<Unit> targets = null;
            Unit unit = dataSource.skillTargetGetUnit();
            
            // A hero-side Monster caster yields its own hero, a Hero caster yields itself, and any
            // other caster gets the whole hero list.
            if (unit.sourceGroup == UnitGroup.Hero)
            {
                if (unit.group == UnitGroup.Monster)
                    targets = new List<Unit>() { (unit as Monster).hero };
                else if (unit.group == UnitGroup.Hero)
                    targets = new List<Unit>() { unit };
                else
                    targets = unit.baseNode.unitMgr.getUnits(UnitGroup.Hero);
            }
            else
            {
                targets = unit.baseNode.unitMgr.getUnits(UnitGroup.Hero);
            }

            List<Unit> newTargets = new List<Unit>() ;
            // Heroes with a combineMonster are dropped, so a combined Hero caster gets an empty
            // list rather than null.
            foreach (Hero hero in targets)
            {
                if (hero.combineMonster == null)
                {
                    newTargets.Add(hero); //召唤兽时，只计算英雄本身
                }
            }

            return newTargets;
        }
    }
}
