/*
 * Boss missile bullet that, after base setup, moves on a HomingFollow locus taken from its config.
 */
using UnityEngine;

namespace GamePlay {
// Boss的追踪导弹子弹
public class BossHomingMissileBullet : BossBullet {

	override protected void createExtraParts () {
		base.createExtraParts();
		triggerLocus (_config, LocusType.HomingFollow);
	}

}


}
