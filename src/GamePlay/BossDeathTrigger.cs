/*
 * Fires the skill trigger when any Boss-group unit announces it is about to be deleted. It listens
 * on the owning unit's notice center from loadConfig until stop.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class BossDeathTrigger : SkillTrigger
    {
        public BossDeathTrigger()
            : base()
        {

        }

        public override void loadConfig(Dictionary<string, object> config)
        {
            base.loadConfig(config);
            unit.noticeCenter.Register(GamePlayNoticeDefine.PrepareDeleteUnitNotification, this, (msg) =>
            {
                eventTrigger(msg);
            });
        }

        private void eventTrigger(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            Unit unit = msg.Source as Unit;
            // Only the group of the unit being deleted is checked; whether it is the owner is not
            // compared.
            if (unit.group == UnitGroup.Boss)
            {
                trigger();
            }
        }

        public override void stop()
        {
            unit.noticeCenter.RemoveRegister(GamePlayNoticeDefine.PrepareDeleteUnitNotification, this);
            base.stop();
        }
    }
}
