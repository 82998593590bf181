/*
 * Boss bullet on a straight Line locus that can also spin: an "angularSpeed" config entry sets its
 * angular velocity, and update then matches the displayed angle to the body every frame.
 */
using UnityEngine;

namespace GamePlay {
// 直线轨迹子弹
public class BossSlineBullet : BossBullet {

	private bool _hasRotate;
	override protected void createExtraParts () {
		base.createExtraParts();
		triggerLocus (_config, LocusType.Line);

		if (_config.ContainsKey("angularSpeed"))
		{
			updateAngularVelocity((float)_config["angularSpeed"]);
			_hasRotate = true;
		}
		
	}

	override public void update (float dt) {
		base.update (dt);

		if(_hasRotate)
		{
			fixAngleByBody();
		}
		
		
	}
}

}
