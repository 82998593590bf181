/*
 * Lightning effect bullet with a looping ammo1 skeleton clip that hits a single target and travels
 * on a Line locus from its config.
 */
using UnityEngine;

namespace GamePlay {
// 闪电buff特效
public class LightningBuffBullet : BossBullet {
	
	override protected void prepareCreate () {
		base.prepareCreate ();

		_animeType = UnitAnimeType.Skeleton;
		_animeSkeletonName = "eft_ammo_124";

		_deleteAnimeType = BulletDeleteAnimeType.Valid;

		_animeAddSpineData = true;
	}
	override protected void createNode () {
		base.createNode ();

		sa.setAnimationForTrack (0, "ammo1", true);
	}
	override protected void createExtraParts () {
		base.createExtraParts ();
		_damageObject.damageType = DamageType.Single;

		// 离散轨迹
		triggerLocus (_config, LocusType.Line);
	}

}

}
