/*
 * A skill trigger whose triggered property reports true on every read, whatever events arrive.
 */
using UnityEngine;
using GamePlay;

namespace GamePlay
{
public class DelayTrigger : SkillTrigger
{
    public DelayTrigger()
        : base()
    {

    }

    public override bool triggered
    {
        get
        {
            return true;
        }
    }
}
}
