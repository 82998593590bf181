/*
 * Fires the trigger when the owning unit itself posts the monster quality-release notification.
 * The listener is registered in loadConfig and removed in stop.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class QualityReleaseTrigger : SkillTrigger
    {
        public QualityReleaseTrigger()
            : base()
        {

        }

        public override void loadConfig(Dictionary<string, object> config)
        {
            base.loadConfig(config);

            unit.noticeCenter.Register(MonsterQualityPrepare.MonsterQualityReleaseNotification, this, (msg) =>
            {
                eventTrigger(msg);
            });
        }

        private void eventTrigger(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            Unit releaseUnit = msg.Source as Unit;
            // Notifications from other units are ignored. So are those whose source is not a Unit,
            // since the as-cast then yields null.
            if (unit == releaseUnit)
            {
                trigger();
            }
        }

        public override void stop()
        {
            unit.noticeCenter.RemoveRegister(MonsterQualityPrepare.MonsterQualityReleaseNotification, this);
            base.stop();
        }
    }
}
