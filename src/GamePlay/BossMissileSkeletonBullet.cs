/*
 * Builds a skeleton boss missile that flies the straight line described by its config, then
 * chooses which contact-space strings to check from the quadrant its velocity points into.
 */
using UnityEngine;

namespace GamePlay {
// BOSS的导弹动画
public class BossMissileSkeletonBullet : BossBullet {

	override protected void prepareCreate () {
		base.prepareCreate ();

		_animeType = UnitAnimeType.Skeleton;
	}

	override protected void createNode () {
		base.createNode ();

		if (DictionaryConvert.containsKey (_config, "track")) {
			// Animation is optional here: without "track" the skeleton keeps its default; "loop"
			// defaults to false.
			sa.setAnimationForTrack (0, ObjectConvert.toString (_config ["track"]), DictionaryConvert.boolValue (_config, "loop", false));
		}
	}
	
	override protected void createExtraParts () {
		base.createExtraParts ();

		// 离散轨迹
		triggerLocus (_config, LocusType.Line);



		// 判断vec情况
		Vector3 vec = (Vector3)getBodyVelocity();

		// 改变空间
		if (vec.x > 0 && vec.y > 0) {
			// Velocity with positive x and y, up and to the right, selects the right-top set; if
			// either component is zero, no branch matches and the field keeps its earlier value.
			_checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceRTStrings;
		} else if (vec.x > 0 && vec.y < 0) {
			_checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceRBStrings;
		} else if (vec.x < 0 && vec.y > 0) {
			_checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceLTStrings;
		} else if (vec.x < 0 && vec.y < 0) {
			_checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceLBStrings;
		}
	}

}

}
