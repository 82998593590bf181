/*
 * Boss bullet on a declining parabola that, once close to the configured vertex, switches once to
 * a second parabola ending at the config's enemy position. Contact is checked only against the
 * B-side space strings.
 */
using UnityEngine;

namespace GamePlay {
//  厨娘抛物线子弹
public class ChefParabolaBullet : BossBullet {


	private Vector3 _vertex;

	// 更换轨迹
	private bool _hasChangeLocus;
	override protected void prepareCreate () {
		base.prepareCreate ();
		_vertex = ObjectConvert.toVector3 (_config ["vertex"], new Vector3 ());

		_hasChangeLocus = false;

		_animeType = UnitAnimeType.Skeleton;
		_animeSkeletonName = "eft_ammo_71";

	}
	override protected void createNode () {
		base.createNode ();

		sa.setAnimationForTrack (0, "ammo1", true);

	}
	override protected void createExtraParts () {
		base.createExtraParts();
		triggerLocus (_config, LocusType.DecliningParabolaLocus);

		// 只能在B区域存在,在A区域出来的时候需要检测a区域
		_checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceBStrings;
	}

	override public void update (float dt) {
		base.update (dt);
		if (_hasChangeLocus) {
			return;
		}

		// 伤害中心点
		float length = Vector3.Distance (_vertex, damageCenter);
		// 距离顶点小于0.1则更换路径
		if (length > FloatConvert.toMP (0.1f)) {
			return;
		}
		// 已经更换过路径了
		_hasChangeLocus = true;


		// 对称线段轨迹
		Vector3 enemyVec = ObjectConvert.toVector3 (_config ["enemyVec"], new Vector3 ());

		// Mirrors the enemy across the vertex's x at enemy height, e.g. enemy x 10 and vertex x 6
		// give start x 2.
		_config ["startVec"] = new Vector3 (enemyVec.x - (enemyVec.x - _vertex.x) * 2, enemyVec.y);
		_config ["targetVec"] = enemyVec;

		// 可多次更新
		_config ["continuousUpdate"] = true;

		triggerLocus (_config, LocusType.DecliningParabolaLocus);
	}
}
}
