/*
 * Electric aura that sits on its boss source: it is scaled from the config's range, hurts multiple
 * targets, loops its buff clip, and is deleted once the source waits for deletion.
 */
using UnityEngine;
using Spine;

namespace GamePlay {
/** 加电的子弹
*/
public class ElectricBuffBullet : BossBullet {


	override protected void prepareCreate () {
		base.prepareCreate ();

		_animeType = UnitAnimeType.Skeleton;
		_animeSkeletonName = "eft_buff_10";

		_fixAngleType = FixAngleType.None;
		// 动画播放完成后删除
		_deleteAnimeType = BulletDeleteAnimeType.Valid;

		_animeAddSpineData = true;
	}
	override protected void createNode () {
		base.createNode ();

		if (DictionaryConvert.containsKey (_config, "range")) {
			// A range of 10 gives scale 2.
			this.scale = DictionaryConvert.floatValue (_config, "range", 0) / 5;
		}
	}
	override protected void createExtraParts () {
		base.createExtraParts ();
		_damageObject.damageType = DamageType.multiple;

		// 移除碰撞起，使碰撞事件监听不到位置检测不到
		_checkContactSpaceStrings = null;

		sa.setAnimationForTrack (0, "buff2", true);
	}

	override public void update (float dt) {
		base.update (dt);
		if (sourceUnit.waitingDelete) {
			deleteLater = true;
		}
	}

	// 更新节点位置
	override protected void updateNodePosition () {

		// 依赖物体,获得物体的节点以及设置角度
		Boss source = (Boss)sourceUnit;

		// 得到身体中心,组合的物体位置
		Vector3 vec = source.getAnimateBodyCenter();
		// Every node update puts the body at the source's animated body center; the cast requires
		// a Boss source.
		setBodyPosition (vec);
	}
}

}
