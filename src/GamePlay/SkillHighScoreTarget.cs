/*
 * Adds nothing to SkillTarget, so getTargets returns null.
 */
namespace GamePlay
{
    public class SkillHighScoreTarget : SkillTarget
    {
        public SkillHighScoreTarget()
        {
        }
    }
}
