/*
 * Stops the skill when the hero take-off notification arrives from the skill's own unit.
 * loadConfig registers the handler, so unit must be set before it runs.
 */
using UnityEngine;
using QuavoLin.NotificationCenter;
using System.Collections.Generic;
using GameLib;

namespace GamePlay
{
    public class SkillTakeOffStop : SkillStop
    {
        public SkillTakeOffStop()
        {
        }

        public override void loadConfig(Dictionary<string, object> config)
        {
            base.loadConfig(config);

            //注册英雄起飞通知
            unit.noticeCenter.Register(GamePlayNoticeDefine.HeroTakeOffNotification, this, delegate(NotificationMessage msg)
            {
                eventStop(msg);
            });
        }

        void eventStop(NotificationMessage msg)
        {
            // A repeated notice after stopping is ignored.
            if (_stopped)
                return;

            Unit unit = msg.Source as Unit;
            if (this.unit == unit)
            {
                stop();
            }
        }
    }
}
