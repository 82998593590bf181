/*
 * getTargets returns null, so this selector gives no targets and a null first target.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillAreaTarget : SkillTarget
    {
        public SkillAreaTarget()
        {
        }

        public override List<Unit> getTargets()
        {
            return null;
        }
    }
}
