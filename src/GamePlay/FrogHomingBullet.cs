/*
 * Creates a homing boss bullet, built on BossHomingFollowBullet, that spins while leaving a smoke
 * trail. The trail is an interval skill whose sprite comes from "animate" → "name". Angle fixing
 * is turned off at creation, and fixAngleByBody is called on each frame instead. An optional
 * "ignoreContactCount" from the config is applied after creation, and a sound plays when the
 * bullet is created.
 */
using UnityEngine;
using System.Collections.Generic;
using GamePlay;

namespace GamePlay
{
	public class FrogHomingBullet : BossHomingFollowBullet
	{
		public FrogHomingBullet ()
		{
		}
		
		protected override void prepareCreate()
		{
			base.prepareCreate ();
			_fixAngleType = FixAngleType.None;
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts ();
			
			// These are the settings for the "SmokeDisplay" interval skill, with the bullet's node
			// passed as "scaleNode".
			var skillConfig = new Dictionary<string, object> ();
			skillConfig["spineKey"] = DictionaryConvert.stringValue (DictionaryConvert.dictionaryValue (_config, "animate"), "name");
			skillConfig["delay"] = 0.1f;
			skillConfig["fadeTime"] = 0.2f;
			skillConfig["opactiy"] = 0.6f;
			
			skillConfig["type"] = "sprite";
			skillConfig["scaleNode"] = this.node;
			
			triggerSkillInterval ("SmokeDisplay", CommonDefine.Smoke, false, skillConfig);
			//为了保证只打击一次hero，不手动设置碰撞体，而是用_ignoreContactCount进行设置
			updateAngularVelocity (FC.PIX2);
			
			// The value is only overridden when the config provides it.
			if (DictionaryConvert.containsKey (_config, "ignoreContactCount"))
			{
				ignoreContactCount = DictionaryConvert.intValue (_config, "ignoreContactCount");
			}
			
			soundManager.addSound ("BossCounterFrog_6");
			
			
		}
		
		public override void update(float dt)
		{
			base.update (dt);
			
			// The angle is updated from the body on each frame, because the fixed-angle mode was
			// set to None in prepareCreate.
			fixAngleByBody ();
		}

	}
}
