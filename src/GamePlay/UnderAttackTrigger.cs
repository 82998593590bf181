/*
 * Fires whenever a unit sharing the owner's sourceGroup, the owner included, is reported under
 * attack, unless the hurt came from reflection. resetWhenFail is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
 public class UnderAttackTrigger : SkillTrigger
 {
     public UnderAttackTrigger()
         : base()
     {
         resetWhenFail = true;
     }
 
     public override void loadConfig(Dictionary<string, object> config)
     {
         base.loadConfig(config);
 
         unit.noticeCenter.Register(GamePlayNoticeDefine.UnitUnderAttackNotification, this, (msg) =>
             {
                 eventTrigger(msg);
             });
     }
 
     private void eventTrigger(QuavoLin.NotificationCenter.NotificationMessage msg)
     {
         Unit hurtlUnit = (Unit)msg.Source;
         UnitUnderAttackObject objectObject = (UnitUnderAttackObject)msg.UserInfo;

         // Reflect-type hurts are excluded; every other hurt type on an allied unit triggers,
         // whoever the attacker is.
         if (hurtlUnit.sourceGroup == unit.sourceGroup && objectObject.type != UnitHurtType.Reflect)
            {
                trigger();
         }
     }

     public override void stop()
     {
         unit.noticeCenter.RemoveRegister(GamePlayNoticeDefine.UnitUnderAttackNotification, this);
         base.stop();
     }
 }

}
