/*
 * Prepare chase for this boss. When a transform has flagged "prepareChaseTrack", it consumes the
 * flag, records which of two forms the stage uses under the boss's "prepareChase" splice key, and
 * plays the prepare-chase track. It ends when that track's time has passed. On even stages, stop
 * spawns eight smoke particle displays on the boss, which the transform later removes by their
 * shared tag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class ShadowDragonPrepareChase : PrepareChase 
	{
	    public ShadowDragonPrepareChase()
	    {

	    }

		public override void startWithUnit(Unit unit)
		{
		    base.startWithUnit(unit);
            Boss boss = (Boss)this.unit;
            if(boss.getBoolFromOtherInfo("prepareChaseTrack") == true)
            {
                boss.setOtherInfo("prepareChaseTrack", false);
                string key = boss.data.getSpliceKey("prepareChase");
                // Stage parity maps to form 1 or 2: stage 3 gives 1, and stage 4 gives 0, which
                // becomes 2.
                int stage = boss.stage%2;
                if(stage == 0)
                {
                    stage = 2;
                }
                // The form is stored as a string, "1" or "2".
                boss.setOtherInfo(key, stage.ToString());
			    _duration = boss.setTrack(PrepareChase.BossTrackPrepareChase);
				_normalOver = false;
            }
            

            // Without the flag, the base prepare chase is left unchanged.
            return;
        }

		public override void update(float dt)
		{
		    base.update(dt);

		    if(_elapsed >= _duration)
		    {
		        _normalOver = true;
		    }
        }
		
		public override void stop()
        {
            Boss boss = (Boss)unit;
            if(boss.stage%2 == 0)
            {
                // One particle per smoke bone on the boss skeleton.
                List<string> keys = new List<string>()
                {
                    "smoke1",
                    "smoke2",
                    "smoke3",
                    "smoke4",
                    "smoke5",
                    "smoke6",
                    "smoke7",
                    "smoke8",
                };

                // The particles are parented to the battle back animate node and placed in world
                // space from their bones.
                INode backNode = unit.baseNode.getChild(ShowTag.BattleBackAnimateNode, false);
                foreach(string key in keys)
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>()
                    {
						{"bone", key},
						{"hasParticle", true},
						{"name", "eft_smoke_21.plist"},
						{"fixRotation", false},
						{"positionType", ParticlePostionType.NodeWorld},
						{"parentNode", backNode},
                    };
                    TriggerSkillParamsObject skillParams = new TriggerSkillParamsObject();
                    skillParams.className = "HeroParticleDisplay";
                    // This tag lets ShadowDragonTransform and ShadowDragonRetransform remove all
                    // of these displays with one "removeSkill" call.
                    skillParams.tag = CommonDefine.NinjaSmokeDisplay;
                    skillParams.parameters = parameters;
                    unit.triggerFixNextFuncSkill(skillParams);
                }
            }
            base.stop();
        }
	}
}
