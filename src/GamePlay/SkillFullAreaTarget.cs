/*
 * Collects every active unit on the opposing side: first that side's bullets, then its units.
 * Hero-side casters oppose bosses, and all other casters oppose heroes.
 */
using UnityEngine;
using QuavoLin;
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillFullAreaTarget : SkillTarget
    {
        public SkillFullAreaTarget()
        {
        }

        public override List<Unit> getTargets()
        {
            List<Unit> targets = new List<Unit>();
            
            Unit unit = dataSource.skillTargetGetUnit();
            //对方阵营
            UnitGroup targetGroup;
            if (unit.sourceGroup == UnitGroup.Hero)
                targetGroup = UnitGroup.Boss;
            else
                targetGroup = UnitGroup.Hero;

            //对方的子弹也受到攻击
            List<Unit> bullets = unit.baseNode.unitMgr.getUnits(UnitGroup.Bullet);
            foreach (Bullet bullet in bullets)
            {
                // A bullet is matched by the source group of the unit that fired it, not by its
                // own group.
                if (bullet.sourceUnit.sourceGroup == targetGroup && bullet.activeTarget())
                {
                    targets.Add(bullet);
                }
            }
            
			var newUnits = unit.baseNode.unitMgr.getUnits(targetGroup);

			foreach (var u in newUnits)
            {
				// Units in the target group are still checked by sourceGroup, so one whose source
				// lies elsewhere is skipped.
				if (u.sourceGroup == targetGroup && u.activeTarget())
                {
					targets.Add(u);
				}
            }
            return targets;
        }
    }
}
