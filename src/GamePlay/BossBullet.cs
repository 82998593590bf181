/*
 * Base class for boss bullets: it defaults the source group to Boss, copying the source unit's
 * group when there is one, and maps each mask type to a collision layer. When a boss or monster
 * reports Block, the contact becomes a one-time resist event that may delete the bullet and plays
 * a block sound, and the normal contact check is skipped. getEnemyByConfig gives subclasses a
 * target from the config's enemy list, with the hero as fallback.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;
using Spine;

namespace GamePlay {
public class BossBullet : Bullet {

	//////////////// protected ////////////
	// 碰撞后是否需要删除
	protected bool _needDeleteContactFollow;
	/// <summary>
	/// Latch so that contactResistByUnit acts at most once per bullet.
	/// </summary>
	private bool _hasDeleteContactFollow;

	/// <summary>
	/// BgLessEnemy and LessEnemy both map to SpecialDefenseBullet, while BgLessHero,
	/// DisableAllBulletMask and Forbid all map to DefenseBulletIgnoreSpecial; any unlisted mask
	/// type uses the base layer.
	/// </summary>
	override public UnitLayer originLayer {
		get {
			BulletMaskType maskType = this.maskType;
			UnitLayer unitLayer = UnitLayer.DefenseBullet;
			// 不同类型的处理
			switch (maskType) {
				case BulletMaskType.BgLessHero:
					unitLayer = UnitLayer.DefenseBulletIgnoreSpecial;
					break;
				case BulletMaskType.BgLessEnemy:
					unitLayer = UnitLayer.SpecialDefenseBullet;
					break;
				case BulletMaskType.LessHero:
					unitLayer = UnitLayer.SpecialDefenseBulletIgnoreSpecial;
					break;
				case BulletMaskType.LessEnemy:
					unitLayer = UnitLayer.SpecialDefenseBullet;
					break;
				case BulletMaskType.DisableAllBulletMask:
					unitLayer = UnitLayer.DefenseBulletIgnoreSpecial;
					break;
				case BulletMaskType.Forbid:
					unitLayer = UnitLayer.DefenseBulletIgnoreSpecial;
					break;
				case BulletMaskType.None:
					unitLayer = UnitLayer.DefenseBullet;
					break;
				default:
					unitLayer = base.originLayer;
					break;
			}
			return unitLayer;
		}
	}
	//////////////// 私有 ////////////
	override protected void Awake () {
		base.Awake ();

		sourceGroup = UnitGroup.Boss;

		_needDeleteContactFollow = true;

		_hasDeleteContactFollow = false;

		// Fixture updates default on; createNode turns them off for sprite-animated bullets.
		_needUpdateFixture = true;

	}
	override protected void prepareCreate () {
		base.prepareCreate ();


		if (sourceUnit != null) {
			this.sourceGroup = sourceUnit.sourceGroup;
		}
		
	}
	override protected void createNode () {
		base.createNode ();

		if (_animeType == UnitAnimeType.Sprite) {
			_needUpdateFixture = false;
		}
	}
	override public bool checkContactUnit (Unit unit) {


		// 是boss的话,则解除对方锁定状态
		if (unit.group == UnitGroup.Boss) {

			Boss boss = (Boss)unit;

			// 无视Boss子弹判定,并且处于锁定状态
			BulletHandleState handle = boss.checkBulletHandle (BulletOption.None);
			// On Block the resist handler runs, the delete animation is marked Invalid, and
			// returning false skips the base contact check.
			if (handle == BulletHandleState.Block) {
				// 解除锁定
				contactResistByUnit (boss);
				// 攻击转换成痛点
				_deleteAnimeType = BulletDeleteAnimeType.Invalid;
				return false;
			}
		} else if (unit.group == UnitGroup.Monster) {

			Monster monster = (Monster)unit;

			// 无视Boss子弹判定,并且处于锁定状态
			BulletHandleState handle = monster.checkBulletHandle (BulletOption.None);
			if (handle == BulletHandleState.Block) {
				// 解除锁定
				contactResistByUnit (monster);
				// 攻击转换成痛点
				_deleteAnimeType = BulletDeleteAnimeType.Invalid;
				return false;
			}
		}

		return base.checkContactUnit (unit);
	}

	/** 锁定状态被破坏
	*/
	override public void contactResistByUnit (Unit unit) {

		if (_hasDeleteContactFollow) {
			return;
		}
		_hasDeleteContactFollow = true;

		// 删除
		if (_needDeleteContactFollow || this._damageObject.damageType == DamageType.Single) {
			// Deletion needs either the subclass flag or single-target damage; an already-deleting
			// bullet returns before the sound, while a bullet kept alive still plays it.
			if (deleteLater) {
				return;
			}
			this.deleteLater = true;
		}

		// 声音
		soundManager.addSound ("ShieldBlock1");

	}

	//////////////// write reader /////////
	protected Unit getEnemyByConfig () {
		Unit enemy = null;

		// A missing list or one of another type leaves enemyList null, and the hero is used.
		List<Unit> enemyList = _config ["enemy"] as List<Unit>;

		if (enemyList != null) {
			foreach (Unit candidate in enemyList) {
				// Picks the first candidate that is not waiting for deletion.
				if (candidate.waitingDelete) {
					continue;
				}
				enemy = candidate;
				break;
			}
		}

		if (enemy == null) {
			enemy = baseNode.unitMgr.hero;
		} 

		return enemy;
	}
}


}
