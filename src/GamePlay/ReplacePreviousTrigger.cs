/*
 * A trigger whose triggered state is just the public previousEffect flag, cleared by resetTrigger;
 * it never calls trigger() itself.
 */
using UnityEngine;

namespace GamePlay
{
public class ReplacePreviousTrigger : SkillTrigger
{
    public bool previousEffect;

    public ReplacePreviousTrigger()
        : base()
    {

    }

    public override bool triggered
    {
        get
        {
            _triggered = previousEffect;
            return _triggered;
        }
    }

    public override void resetTrigger()
    {
        base.resetTrigger();

        previousEffect = false;
    }
}

}
