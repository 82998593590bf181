/*
 * A trigger driven by the previousTrigger property rather than by notifications; triggered always
 * mirrors that property.
 */
using UnityEngine;

namespace GamePlay
{
public class PreviousTriggerTrigger : SkillTrigger
{
    private bool _previousTrigger;

    public PreviousTriggerTrigger()
        : base()
    {

    }

    public bool previousTrigger
    {
        get
        {
            return _previousTrigger;
        }
        set
        {
            // Only a change from false to true calls trigger(). Setting true twice triggers once,
            // and the reset to false in resetTrigger arms it again.
            if (_previousTrigger == value)
            {
                return;
            }
            _previousTrigger = value;
            if (_previousTrigger)
            {
                trigger();
            }
        }
    }

    public override bool triggered
    {
        get
        {
            _triggered = previousTrigger;
            return _triggered;
        }
    }

    public override void resetTrigger()
    {
        base.resetTrigger();

        previousTrigger = false;
    }
}

}
