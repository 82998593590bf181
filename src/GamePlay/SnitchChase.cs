/*
 * Leave chase with enter and exit animations. On its first chase, it puts the boss on a looping
 * path locus built from the config. When preparing to exit, it drops that locus, picks exit type
 * "1" or "3", stores the type under the boss's splice key, and plays the exit-prepare track while
 * the boss ignores bullets. For type "1", the exit starts once the "leave1" bone passes the top of
 * the battle space, and the exit spawns a separate copy that plays "leave2" from that bone.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class SnitchChase : LeaveChase 
	{
        /// <summary>
        /// Null until playExitPrepareAction runs; after that it is only ever "1" or "3".
        /// </summary>
        private string _exitAnimeType;

	    public SnitchChase()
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

            if(_exitAnimeType != "1")
            {
                return;
            }
		        
            BattleData battleData = (BattleData)unit.baseNode.baseData;
            Rect spaceBox = battleData.spaceBox;
            Boss boss = (Boss)unit;
            // The exit starts once the bone's y passes spaceBox.y + spaceBox.height.
            if(boss.sa.getBonePosition(unit.baseNode, "leave1").y > spaceBox.y+spaceBox.height)
            {
                status = LeaveChaseStatus.Exit;
            }
        }

		protected override void playChaseAction()
		{
		    base.playChaseAction();

		    // Only the first chase starts the locus, and only when the config has a "path".
		    if(firstTimeChase == true && _config.ContainsKey("path") == true)
            {
                Dictionary<string, object> parameters = _config.copy();
		        parameters["speed"] = _speed;
                parameters["continuousUpdate"] = true;
                parameters["loop"] = true;
		        
		        string locusType = LocusType.Path;
		        object pathObj = _config.objectValue("path");
		        // A list means several paths: MultiPath cycles through them with pathLoop instead
		        // of looping a single path.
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

            unit.removeFixNextFuncLocus();

            Boss boss = (Boss)unit;
            boss.skillManager.removeAllMixAnimation();
            boss.otherData.UnitHurtAnimation = false;

            _exitAnimeType = _config.stringValue("exitAnimeType");

            // A missing type counts as "1", and any value other than "1" is folded into "3".
            if(_exitAnimeType == null)
            {
                _exitAnimeType = "1";
            }
            if(_exitAnimeType != "1")
            {
                _exitAnimeType = "3";
            }
            string key = boss.data.getSpliceKey(_otherConfigName);
            boss.setOtherInfo(key, _exitAnimeType);
            _delay = boss.setTrack(getExitPrepareTrack);

            // The boss ignores bullets while it prepares to leave.
            boss.updateOption(BossOption.IgAf);
        }

		protected override void playExitAction()
        {
            Boss boss = (Boss)unit;
            // Called for every exit type; only type "1" also gets the leave animation below.
            boss.suicideByVisible(false);
            if(_exitAnimeType != "1")
            {
                return;
            }

		    Spine.Unity.SkeletonAnimation ske = cacheMgr.getSkeletonAnimationForKey(boss.spineKey);
		    boss.parent.addChild(ske, boss.zOrder);

            // The copy is placed at the bone and given the boss's scale, so it continues from
            // where the boss was.
            ske.position = boss.sa.getBonePosition(boss.baseNode, "leave2");
            ske.scaleX = boss.scaleX;
            ske.scaleY = boss.scaleY;
		    ske.runRemoveActionByAnimation("leave2");
        }
	}

}
