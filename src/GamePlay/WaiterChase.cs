/*
 * Runs a waiter boss chase that leaves the room with enter and exit animations. On the first chase
 * it starts a looping path locus, and exit prepare removes that locus, picks the spliced variant,
 * plays the exit prepare track and makes the boss ignore bullets. When a trap is configured,
 * playExitPrepareAction sets _needCreateTray, and updateExitPrepare then creates one tray bullet.
 * The exit only hides the boss.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class WaiterChase : LeaveChase 
	{
        /// <summary>
        /// This is set only when a trap is configured and cleared once the tray exists, so each
        /// exit prepare makes at most one tray.
        /// </summary>
        private bool _needCreateTray;

	    public WaiterChase()
	    {

	    }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _needEnterAnimation = true;
            _needExitAnimation = true;
        }

		protected override void updateExitPrepare(float dt)
		{
		    base.updateExitPrepare(dt);

            if(_needCreateTray == false)
            {
                return;
            }
		        
            // The tray is created once, 1.4333333 s into the exit prepare, at bone p1. It carries
            // the coin count from billCoinCount.
            if(_currentDelay < 1.4333333f)
            {
                return;
            }

            // The flag is cleared before the bullet is created, so later frames return early.
            _needCreateTray = false;
            Boss boss = (Boss)unit;
            boss.setOtherInfo("waiterTray", true);
		    // The trap config is copied so the injected point, source and gold values never change
		    // the shared config.
		    Dictionary<string, object> parameters = _config.dictionaryValue("trap").copy();
            parameters["point"] = boss.sa.getBonePosition(boss.baseNode,  "p1");
		    parameters["sourceUnit"] = unit;
		    parameters["skillId"] = Skill.UnknownId;
            parameters["extraGold"] = boss.getIntFromOtherInfo("billCoinCount");
            parameters["collisionBox"] = boss.data.getBulletCollisionBox("trap");
		    parameters["number"] = Unit.getNumberObject();
		    unitMgr.createUnit(UnitGroup.Bullet, "WaiterTrayBullet", parameters);
        }

		protected override void playChaseAction()
        {
		    base.playChaseAction();

		    // A list of paths runs as a looping multi-path with plain loop off. A single path
		    // loops by itself.
		    if(firstTimeChase == true)
		    {
                Dictionary<string, object> parameters = _config.copy();
		        parameters["speed"] = _speed;
                parameters["continuousUpdate"] = true;
                parameters["loop"] = true;
		        
		        string locusType = LocusType.Path;
		        object pathObj = _config.objectValue("path");
		        if(pathObj is List<object>)
		        {
		            locusType = LocusType.MultiPath;
		            parameters["pathLoop"] = true;
		            parameters["loop"] = false;
		        }
		        unit.triggerFixNextFuncLocus(parameters, locusType, false, "Locus");
		    }
		}
		
		protected override void playExitPrepareAction()
        {
		    base.playExitPrepareAction();

            // The chase path locus is removed so the boss stops moving along it while preparing to
            // leave.
            unit.removeFixNextFuncLocus();

            Boss boss = (Boss)unit;
            string key = boss.data.getSpliceKey(_otherConfigName);
		    // With a trap configured the boss drops a tray and uses variant "1"; without one it
		    // uses variant "2".
		    if(_config.ContainsKey("trap") == true)
		    {
                //跑了先给一个盘子,然后申请消失
		        _needCreateTray = true;
                boss.setOtherInfo(key, "1");
		    }
		    else
		    {
                boss.setOtherInfo(key, "2");
		    }

            boss.skillManager.removeAllMixAnimation();
            boss.otherData.UnitHurtAnimation = false;

            _delay = boss.setTrack(getExitPrepareTrack);

            // The boss ignores bullets while it prepares to leave.
            boss.updateOption(BossOption.IgAf);
        }

        protected override void playExitAction()
        {
            Boss boss = (Boss)unit;
            boss.suicideByVisible(false);
        }
	}

}
