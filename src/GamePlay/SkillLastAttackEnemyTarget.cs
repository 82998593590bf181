/*
 * getTargets always returns null, giving no targets and a null first target.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillLastAttackEnemyTarget : SkillTarget
    {
        public SkillLastAttackEnemyTarget()
        {
        }

        public override List<Unit> getTargets()
        {
            return null;
        }
    }
}
