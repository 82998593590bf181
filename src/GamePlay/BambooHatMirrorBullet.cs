/*
 * Drives a boss mirror bullet through a timed state machine: a hidden Prepare wait, a Show clip,
 * Move along configured paths, Stay pauses between paths, and an Over disappear clip before
 * deletion. The status setter does each state's setup and resets the shared timer _currentDelay,
 * while update advances that timer and picks the next state. A PathObject built from the same
 * config moves the bullet and calls back through pathStart and pathStop, which supply the pause
 * length and trigger Stay. A hit only flags a pending Over that update applies on its next call,
 * and on deletion the current path progress is written back into the config.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using DG.Tweening;

namespace GamePlay {
// 竹帽抛镜子的类
public class BambooHatMirrorBullet : BossBullet,
// 路径回调对象
PathObjectDelegate {


	///////////////////////////// private ///////////////////
	private PathObject _pathObject;	// 剧情对象
	/// <summary>
	/// Which configured path runs next; it is wrapped modulo the path count when Move starts and
	/// advanced by one on each Stay.
	/// </summary>
	private int _pathIndex;		// 路径数组下标
	/// <summary>
	/// Start point inside the current path; it is reset to 0 on Stay and saved to the config on
	/// deletion only while moving.
	/// </summary>
	private int _locationIndex;	// 位置点下标
	private float _currentDelay;	// 当前时间
	private float _stayTime;	// 停留时间
	private float _delay;		// 延迟
	private int _animationIndex;	// 动画下标
	// 状态管理
	private bool _needChangeStatus;
	/// <summary>
	/// Set by hurtOver and consumed at the start of the next update, so the Over transition happens
	/// there rather than inside the hurt callback.
	/// </summary>
	private BambooHatMirrorBulletStatus _targetStatus;
	/// <summary>
	/// Facing chosen once from the source's horizontal flip; fixAngle always reapplies it.
	/// </summary>
	private float _targetRadian;	// 角度

	// 状态
	private BambooHatMirrorBulletStatus _status;
	// 状态设置
	private BambooHatMirrorBulletStatus status {
		get {
			return _status;
		}
		set {
			var lastStatus = _status;

			_status = value;

			// Prepare reads its wait from "prepareTime" and then writes 0 back into the config, so
			// any later read of that key from this config gives no wait; the bullet stays hidden
			// meanwhile.
			if (_status == BambooHatMirrorBulletStatus.Prepare) {
				// 得到延迟
				_delay = DictionaryConvert.floatValue (_config, "prepareTime", 0);

				// 准备阶段不会受到伤害
				_config ["prepareTime"] = 0;

				// 不可见
				this.visible = false;
			} else if (_status == BambooHatMirrorBulletStatus.Show) {
				// 播放出现的动画
				string animationName = "atk3show" + _animationIndex;
				// Show plays this variant's one-shot appear clip (index 2 gives "atk3show2") and
				// waits exactly its duration; hurt clips are not mixed in while it plays.
				var trackEntry = sa.setAnimationForTrack (0, animationName, false);
				_delay = trackEntry.Animation.Duration;

				this.visible = true;
				// 显示出来才能丢
				_mixHurtAnimation = false;


			} else if (_status == BambooHatMirrorBulletStatus.Move) {
				// 移动
				// 判断当前状态
				if (lastStatus == BambooHatMirrorBulletStatus.Show) {
					// Only the first Move after Show switches to the looping hold clip and
					// re-enables hurt mixing; later Moves coming from Stay keep the current clip.
					string animationName = "atk3hold" + _animationIndex;

					sa.setAnimationForTrack (0, animationName, true);
					_mixHurtAnimation = true;


				}
				// 获取路径数量
				int pathCount = (DictionaryConvert.listValue (_config, "path")).Count;
				// Wraps the path index so the path list loops, e.g. with 3 paths an index of 4
				// starts path 1.
				_pathIndex = _pathIndex % pathCount;
				_pathObject.start (_pathIndex, _locationIndex);

			} else if (_status == BambooHatMirrorBulletStatus.Stay) {

				// Stay moves on to the next path from its first point; the pause length comes from
				// pathStart, and update returns to Move once it elapses.
				_pathIndex++;
				_locationIndex = 0;


				// 停留,在回调中执行
			} else if (_status == BambooHatMirrorBulletStatus.Over) {
				// 停止
				_pathObject.stop ();
				// Over stops the path, plays the disappear clip and uses its duration as the wait
				// before deletion, with the mask cleared to None.
				string animationName = "atk3disappear" + _animationIndex;
				var trackEntry = sa.setAnimationForTrack (0, animationName, false);
				_delay = trackEntry.Animation.Duration;
				this.maskType = BulletMaskType.None;

			}
			// Every status change restarts the shared timer, so time left over from the previous
			// state is not carried across.
			_currentDelay = 0;
		}
	}



	///////////////////////////// 私有 ///////////////////
	override protected void prepareCreate () {
		base.prepareCreate ();


		// Casts the source to Boss to borrow its skeleton key, so this bullet must be fired by a
		// Boss.
		Boss boss = (Boss)sourceUnit;
		_animeSkeletonName = boss.spineKey;

		_animeType = UnitAnimeType.Skeleton;

		// 竹帽不受子弹攻击
		this.maskType = BulletMaskType.DisableAllBulletMask;


		// 镜子不受墙壁限制干扰
		_checkContactSpaceStrings = null;

		this.fixAngleType = FixAngleType.Sprite;

		// 动画播放完成后删除
		_deleteAnimeType = BulletDeleteAnimeType.Valid;


		_damageObject.damageType = DamageType.Single;

		// 剧情对象
		_pathObject = new PathObject (_config);
		_pathObject.listener = this;
		_pathObject.unit = this;


		// 依赖与发射者的位置
		this.dependSource = true;

		// 击中前的动画
		_animationIndex = DictionaryConvert.intValue (_config, "animationIndex", 0) % 3 + 1;

		// 打中的动画
		_mixHurtAnimation = true;
		// The variant index is the config's animationIndex mod 3 plus 1, giving 1 to 3 for
		// non-negative values (4 gives 2); it selects every atk3 clip name, including this hurt
		// clip.
		_mixHurtAnimationNames = new List<string> (){"atk3hurt" + _animationIndex};

	}
	override protected void createNode () {
		base.createNode ();

		// 播放动画
		sa.setAnimationForTrack (0, "hold", true);

	}
	override protected void createExtraParts () {
		base.createExtraParts ();

		// hp
		maxLives = DictionaryConvert.floatValue (_config, "health", 0);
		currentLives = maxLives;

		// Faces FC.PI when the source's scaleX is not positive, otherwise 0; it is set before
		// fixAngle because the override ignores its argument.
		_targetRadian = sourceUnit.scaleX > 0 ? 0 : FC.PI;
		fixAngle (_targetRadian);

		// Resume point from the config, 0 when absent; presolveDelete writes these same keys back.
		_pathIndex = DictionaryConvert.intValue (_config, "pathIndex", 0);
		_locationIndex = DictionaryConvert.intValue (_config, "locationIndex", 0);

		// Entering Prepare here starts the state machine.
		status = BambooHatMirrorBulletStatus.Prepare;
	}

	override protected void presolveDelete () {
		base.presolveDelete ();


		_config ["point"] = this.position;
		_config ["pathIndex"] = _pathIndex;


		_locationIndex = 0;
		// 移动的时候记录下标
		if (_status == BambooHatMirrorBulletStatus.Move) {
			// Only a moving bullet saves the path object's current point; in any other state the
			// saved point is 0.
			_locationIndex = _pathObject.locationIndex;
		}
		_config ["locationIndex"] = _locationIndex;

		// 血判断
		// 死亡掉宝箱
		if (FloatConvert.isZero (currentLives)) {
			// Score drops only when the bullet is deleted with no lives left, using the config's
			// integer "score".
			dropOutScore ((float)DictionaryConvert.intValue (_config, "score", 0));
		}


	}
	override protected void deleteExtraParts () {
		// Detaches the path object before base cleanup so it no longer references or calls back
		// into this bullet.
		_pathObject.unit = null;
		_pathObject.listener = null;

		base.deleteExtraParts ();
	}


	override public void update (float dt) {
		base.update (dt);

		// A change flagged by hurtOver is applied before the state checks, so an Over set here is
		// already ticked in this same call.
		if (_needChangeStatus) {
			_needChangeStatus = false;
			this.status = _targetStatus;
		}

		// Prepare, Show and Over count up to _delay and Stay counts up to _stayTime, while Move
		// hands the frame to the path object, whose pathStop callback ends the move.
		if (_status == BambooHatMirrorBulletStatus.Prepare) {
			// 准备状态
			_currentDelay += dt;
			if (_currentDelay >= _delay) {
				// 进入出现状态
				status = BambooHatMirrorBulletStatus.Show;
			}
		} else if (_status == BambooHatMirrorBulletStatus.Show) {
			_currentDelay += dt;
			if (_currentDelay >= _delay) {
				// 进入移动状态
				this.status = BambooHatMirrorBulletStatus.Move;
			}
		} else if (_status == BambooHatMirrorBulletStatus.Move) {
			// 移动状态
			_pathObject.update (dt);
		} else if (_status == BambooHatMirrorBulletStatus.Stay) {
			_currentDelay += dt;
			if (_currentDelay >= _stayTime) {
				// 进入移动状态
				this.status = BambooHatMirrorBulletStatus.Move;
			}
		} else if (_status == BambooHatMirrorBulletStatus.Over) {
			// 要删除的状态
			_currentDelay += dt;
			if (_currentDelay >= _delay) {
				// Deletion is requested only after the disappear clip has run for its full
				// duration.
				this.deleteLater = true;
			}

		}

	}

	// 角度设置
	override public void fixAngle (float radian) {
		// Ignores the requested radian, so any caller keeps the bullet at the facing chosen at
		// creation.
		base.fixAngle (_targetRadian);

	}
	// 伤害时候的动画
	override public void hurtOver () {
		// 删除了就不参与了
		if (this.waitingDelete) {
			return;
		}

		// 死掉了则不显示了
		if (_status == BambooHatMirrorBulletStatus.Over) {
			return;
		}

		// 转换状态,更换状态
		this._needChangeStatus = true;
		this._targetStatus = BambooHatMirrorBulletStatus.Over;
	}


	// 剧情对象回调
	public void pathStart (Dictionary<string, object> pathObj) {
		// 获得停留时间
		_stayTime = DictionaryConvert.floatValue (pathObj, "stayTime", 0);
	}
	// 暂停
	public void pathStop () {
		// 死亡的不接受消息
		if (_status == BambooHatMirrorBulletStatus.Over) {
			return;
		}

		// The pause that follows uses the stayTime last received through pathStart; a missing
		// value of 0 returns to Move on the next update.
		status = BambooHatMirrorBulletStatus.Stay;

	}

	override public bool hurtWithObj (HurtObj obj) {

		// 已经没血了的话不用继续了
		if (_status == BambooHatMirrorBulletStatus.Over || FloatConvert.isZero(_currentLives)) {
			// Once Over or out of lives, hits are refused with false and the base hurt handling is
			// skipped.
			return false;
		}

		return base.hurtWithObj (obj);
	}

}


}
