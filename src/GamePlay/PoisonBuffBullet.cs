/*
 * Poison cloud bullet that is scaled from the config's range (range 8 gives scale 2), hurts
 * multiple targets, plays buff2 then buff3, is optionally timed by "duration" and optionally
 * drifts in a straight line. On deletion it keeps its node for the buff4 clip and removes it once
 * that clip's duration has passed.
 */
using UnityEngine;
using Spine;

namespace GamePlay {
/** 加毒的子弹
*/
public class PoisonBuffBullet : BossBullet {

	override protected void prepareCreate () {
		base.prepareCreate ();

		_animeType = UnitAnimeType.Skeleton;
		_animeSkeletonName = "eft_buff_11";

		_fixAngleType = FixAngleType.None;
		// 动画播放完成后删除
		_deleteAnimeType = BulletDeleteAnimeType.Valid;

		_animeAddSpineData = true;
	}
	override protected void createNode () {
		base.createNode ();

		if (DictionaryConvert.containsKey (_config, "range")) {
			this.scale = DictionaryConvert.floatValue (_config, "range", 0) / 4;
		}
	}
	override protected void createExtraParts () {
		base.createExtraParts ();
		_damageObject.damageType = DamageType.multiple;

		string[] animationNames = {"buff2", "buff3"};
		sa.runSeriesAnimation (animationNames);

		if (DictionaryConvert.containsKey (_config, "duration")) {
			// 替代消除
			triggerSurvive (_config);
		}

		// 移动能力保留
		if (DictionaryConvert.containsKey (_config, "speed")) {

			// 方向
			float radian = FC.PI;
			// The drift direction defaults to FC.PI, or takes the config's "angle" in degrees
			// converted to radians, and is stored as "targetRadian" for the Line locus.
			if (DictionaryConvert.containsKey (_config, "angle")) {
				radian = FloatConvert.toRadian (DictionaryConvert.floatValue (_config, "angle", 0));
			}
			_config ["targetRadian"] = radian;
			triggerLocus (_config, LocusType.Line);

		}
	}

	override protected void presolveDelete () {
		base.presolveDelete ();
		_needDeleteNode = false;
		TrackEntry trackEntry = sa.setAnimationForTrack (0, "buff4");
		INodeAction.runRemoveAction (node, trackEntry.Animation.Duration);

	}

}

}
