/*
 * Fires when the owning unit lands an attack, optionally only for one skill, and records the unit
 * that was hit. resetWhenFail is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
public class OnAttackTrigger : SkillTrigger
{
    public int previousSkillId;
    public Unit attackedUnit;

    public OnAttackTrigger()
        : base()
    {
        resetWhenFail = true;
    }

    public override void loadConfig(Dictionary<string, object> config)
    {
        base.loadConfig(config);

        unit.noticeCenter.Register(GamePlayNoticeDefine.UnitOnAttackNotification, this, (msg) =>
        {
            eventTrigger(msg);
        });
    }

    private void eventTrigger(QuavoLin.NotificationCenter.NotificationMessage msg)
    {
        // attackedUnit is stored before the checks, so it changes on every attack notification,
        // including ones that do not trigger.
        Unit attackedUnit = (Unit)msg.Source;
        this.attackedUnit = attackedUnit;
        UnitOnAttackObject attackInfo = (UnitOnAttackObject)msg.UserInfo;
        Unit sourceUnit = attackInfo.sourceUnit;

        if (sourceUnit == unit)
        {
            // A previousSkillId of 0 accepts any skill; otherwise the attack's skillId must match
            // it.
            if (previousSkillId == attackInfo.skillId || previousSkillId == 0)
            {
                trigger();
            }
        }
    }

    public override void stop()
    {
        attackedUnit = null;
        unit.noticeCenter.RemoveRegister(GamePlayNoticeDefine.UnitOnAttackNotification, this);
        base.stop();
    }
}

}
