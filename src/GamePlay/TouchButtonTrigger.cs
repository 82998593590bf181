/*
 * Fires the trigger each time the touch-button notification reaches the unit's notification
 * center. The handler is registered in loadConfig and removed in stop.
 */
using UnityEngine;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

namespace GamePlay
{
    public class TouchButtonTrigger : SkillTrigger
    {
        public TouchButtonTrigger()
        {
        }

        public override void loadConfig(Dictionary<string, object> config)
        {
            base.loadConfig(config);
            //注册英雄触摸主按钮
            unit.noticeCenter.Register(GamePlayNoticeDefine.TouchButtonNotification, this, delegate(NotificationMessage msg)
            {
                eventTrigger(msg);
            });
        }

        void eventTrigger(NotificationMessage msg)
        {
            trigger();
        }
        
        public override void stop()
        {
            // Unregistering has to come before base.stop, which sets unit to null.
            unit.noticeCenter.RemoveRegister(GamePlayNoticeDefine.TouchButtonNotification, this);
            base.stop();
        }
    }
}
