/*
 * On the first chase in a stage, sends the boss in a straight line to the left by the configured
 * width at the battle scene's space speed. It also schedules a SuicideDelay skill under the
 * SuicideControl tag to fire after the travel time.
 */
using System.Collections.Generic;

using UnityEngine;

namespace GamePlay
{
    //空间追击
    public class StageSpaceChase : StageChase
    {
        protected override void updateChaseParamsFirstTime()
        {
            base.updateChaseParamsFirstTime();

            BattleScene battleScene = (BattleScene)unit.baseNode.baseScene;

            //玩家移动速度
            float speed = battleScene.getSpaceSpeed();
            
            float width = _config.floatValue("width", 0);

            //走上面的线圈
            Dictionary<string, object> locusConfig = _config.copy();
            locusConfig["speed"] = speed;
            // The target is the body center shifted left by the width.
            locusConfig["targetVec"] = new Vector3(-width, 0) + unit.bodyCenter;
            unit.triggerFixNextFuncLocus(locusConfig, LocusType.Line);
            
            //走的行程/移动速度=时间
            float delay = width.toMP() / speed;

            //根据时间，延迟碰死亡
            TriggerSkillParamsObject triggerSPO = new TriggerSkillParamsObject();
            triggerSPO.className = "SuicideDelay";
            triggerSPO.tag = CommonDefine.SuicideControl;
            triggerSPO.parameters = new Dictionary<string, object>();
            triggerSPO.parameters["delay"] = delay;
            unit.triggerFixNextFuncSkill(triggerSPO);
        }
    }
}
