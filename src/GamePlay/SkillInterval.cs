/*
 * A skill that adds each frame's dt to an elapsed time and reports itself done once that time
 * reaches its duration. Resetting elapsed restarts the count without changing the duration.
 */
using System.Collections.Generic;

namespace GamePlay {
public class SkillInterval : Skill
{
    protected float _duration;
    protected float _elapsed;

    public SkillInterval ()
    {
    }

    public override bool isDone()
    {
        // With a duration of 0 the skill is done from its first check.
        return _elapsed >= _duration;
    }

    public override void update(float dt)
    {
        _elapsed += dt;
        base.update(dt);
    }

    public virtual void resetElapsed()
    {
        _elapsed = 0;
    }

    public virtual void resetElapsed(Dictionary<string, object> parameters)
    {
        _elapsed = 0;
    }
}
}
