/*
 * Boss bullet that starts a DirectFollow locus from its config once its extra parts are created.
 */
using UnityEngine;

namespace GamePlay {
// 跟随轨迹的子弹
public class BossFollowBullet : BossBullet {
	override protected void createExtraParts () {
		base.createExtraParts();
		triggerLocus (_config, LocusType.DirectFollow);
	}

}


}
