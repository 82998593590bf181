/*
 * Fires when the owning unit posts the hero take-off notification. With limitTime 0 it resets
 * normally. With a nonzero limitTime, resetTrigger is ignored and the triggered state instead
 * expires after that many seconds of updates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
public class TakeOffTrigger : SkillTrigger
{
    private float _limitTime;
    private float _triggerElapsed;

    public TakeOffTrigger() : base()
    {
        resetWhenFail = true;
    }

    public override void loadConfig(Dictionary<string, object> config)
    {
        base.loadConfig(config);

        unit.noticeCenter.Register(GamePlayNoticeDefine.HeroTakeOffNotification, this, (msg) =>
        {
            eventTrigger(msg);
        });
        // limitTime defaults to 0 when the config does not set it.
        _limitTime = config.floatValue("limitTime", 0);
    }

    private void eventTrigger(QuavoLin.NotificationCenter.NotificationMessage msg)
    {
        Unit source = msg.Source as Unit;
        
        if (unit == source)
        {
            trigger();
        }
    }

    public override void resetTrigger()
    {
        // Example: limitTime 0.5 keeps the trigger set through every reset until update has added
        // up 0.5 s.
        if (!_limitTime.isZero())
        {
            return;
        }
        forceResetTrigger();
    }

    private void forceResetTrigger()
    {
        _triggerElapsed = 0;
        _triggered = false;
    }

    public override void update(float dt)
    {
        base.update(dt);
        // Time adds up only while triggered, and forceResetTrigger zeroes it together with the
        // flag.
        if (!_limitTime.isZero() && _triggered)
        {
            _triggerElapsed += dt;
            if (_triggerElapsed >= _limitTime)
            {
                forceResetTrigger();
            }
        }
    }

    public override void stop()
    {
        unit.noticeCenter.RemoveRegister(GamePlayNoticeDefine.HeroTakeOffNotification, this);
        base.stop();
    }
}

}
