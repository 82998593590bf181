/*
 * Homing boss bullet with automatic angle fixing turned off that starts a smoke trail (0.4 delay,
 * 0.3 fade, 0.45 opacity) and spins at three times FC.PIX2 angular velocity.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay {
// 厨娘追踪的子弹
public class ChefHomingBullet : BossHomingFollowBullet {
	
	override protected void prepareCreate () {
		base.prepareCreate ();

		_fixAngleType = FixAngleType.None;

	}
	override protected void createExtraParts () {
		base.createExtraParts ();

		Dictionary<string, object> smokeConfig = new Dictionary<string, object>();
		smokeConfig["spineKey"] = DictionaryConvert.stringValue((DictionaryConvert.dictionaryValue(_config, "animate")), "name");
		smokeConfig["delay"] = 0.4f;
		smokeConfig["fadeTime"] = 0.3f;
		smokeConfig["opactiy"] = 0.45f;
		smokeConfig["type"] = "sprite";
		smokeConfig["scaleNode"] = this.node;
		triggerSkillInterval ("SmokeDisplay", CommonDefine.Smoke, false, smokeConfig);
		updateAngularVelocity(FC.PIX2 * 3);
	}
	override public void update (float dt) {
		base.update (dt);
		// Because angle fixing is off, the body's spinning angle is copied onto the node each
		// frame.
		fixAngleByBody ();
	}
	

}
}
