/*
 * A healing bullet: when it touches a hero or monster it heals that unit by the config's "cure"
 * amount, and only after such a heal does beginContactBySingle pass contacts on to the base. A
 * "duration" key also gives it a survival timer. If it is deleted without having healed, it keeps
 * its node and fades it out instead of using the base removal.
 */
using UnityEngine;
using Spine;

namespace GamePlay {
/** 加血的子弹
*/
public class BloodBuffBullet : BossBullet {
	// 治疗单位
	private bool _cureUnit;

	override protected void prepareCreate () {
		base.prepareCreate ();

		_animeType = UnitAnimeType.Skeleton;
		_animeSkeletonName = "eft_buff_13";

		_fixAngleType = FixAngleType.None;
		// 动画播放完成后删除
		_deleteAnimeType = BulletDeleteAnimeType.Valid;

		_animeAddSpineData = true;

		// 不受敌方子弹能力影响
		canResistEnemyBullet = true;
	}
	override protected void createNode () {
		base.createNode ();
	}
	override protected void createExtraParts () {
		base.createExtraParts ();

		// 移除碰撞起，使碰撞事件监听不到位置检测不到
		_checkContactSpaceStrings = null;

		sa.setAnimationForTrack (0, "buff1", true);

		if (DictionaryConvert.containsKey (_config, "duration")) {
			// 替代消除
			triggerSurvive (_config);
		}

	}

	override protected void presolveDelete () {
		base.presolveDelete ();

		if (_cureUnit) {
			return;
		}
		

		// Unused buffs keep their node past base deletion and fade it, children included, over 0.5
		// seconds.
		_needDeleteNode = false;
		node.cascadeOpacityEnabled = true;
		INodeAction.runRemoveActionByFadeOut (node, 0.5f);
	}
	/** 与单位触发时候,进行治疗
	*/
	override public void triggerTargetDamageByContact (Unit unit, Contact contact) {

		// Other unit groups are ignored: no heal, and the bullet stays unused.
		if (unit.group != UnitGroup.Hero && unit.group != UnitGroup.Monster) {
			return;
		}
		unit.cure (DictionaryConvert.floatValue (_config, "cure", 0));

		// 结束了,治疗就能
		_cureUnit = true;
	}

	override public void beginContactBySingle (Contact contact) {
		if (!_cureUnit) {
			return;
		}		
		base.beginContactBySingle (contact);
	}

}

}
