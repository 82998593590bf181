/*
 * Turns the homing missile into a skeleton bullet whose sprite angle follows its heading, then
 * starts the configured "track" animation, looping only when "loop" is true.
 */
using UnityEngine;

namespace GamePlay {
// BOSS的追踪导弹动画
public class BossHomingMissileSkeletonBullet : BossHomingMissileBullet {


	override protected void prepareCreate () {
		base.prepareCreate ();

		_animeType = UnitAnimeType.Skeleton;

		// 跟随
		_fixAngleType = FixAngleType.Sprite;
	}

	override protected void createNode () {
		base.createNode ();

		// Unlike the non-homing missile, "track" is required here.
		sa.setAnimationForTrack (0, ObjectConvert.toString (_config ["track"]), DictionaryConvert.boolValue (_config, "loop", false));
	}


}

}
