/*
 * getTargets returns null here, so this selector gives no targets.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillPathTarget : SkillTarget
    {
        public SkillPathTarget()
        {
        }

        public override List<Unit> getTargets()
        {
            return null;
        }
    }
}
