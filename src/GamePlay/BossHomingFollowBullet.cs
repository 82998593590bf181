/*
 * Boss bullet that, once its extra parts exist, moves on a HomingFollow locus read from its
 * config.
 */
using UnityEngine;

namespace GamePlay {
// 追踪轨迹的子弹
public class BossHomingFollowBullet : BossBullet {

	override protected void createExtraParts () {
		base.createExtraParts();
		triggerLocus (_config, LocusType.HomingFollow);
	}

}


}
