/*
 * Turns the unit over "rotateDelay" seconds toward the radian from its body to an enemy's damage
 * centre. updateParams turns the remaining angle into a constant angular speed, always taking the
 * shorter way round. update applies that speed each frame. With "needUpdate", update recomputes
 * the speed each frame while the target moves. If the enemy is marked for deletion, it is dropped
 * and the last speed is kept.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class RotateToEnemy:SkillInterval
	{
		float _rotateAngleSpeed;	// 角速度
		float _currentRadian;	// 当前弧度
		float _rotateDelay;	// 旋转时间
		float _currentRotateDelay;	// 当前旋转时间
		Unit _enemyUnit;	// 敌人unit
		bool enemyExit;	// 优化性能
		bool _normalOver;	// 完成度量
		bool _needUpdate;	// 持续跟随更新

		public RotateToEnemy ()
		{

		}

		/// <summary>
		/// The setter keeps enemyExit in step with whether an enemy is held, so update can check a
		/// flag instead of a null.
		/// </summary>
		Unit enemyUnit {
			get {
				return _enemyUnit;
			}
			set {
				_enemyUnit = value;
				enemyExit = _enemyUnit != null;
			}
		}

		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);
			// startWithUnit reads the enemy's damageCenter right away, so an "enemy" must be
			// supplied here.
			enemyUnit = parameters.objectValue ("enemy") as Unit;
			_rotateDelay = parameters.floatValue ("rotateDelay", 0);
			_needUpdate = parameters.boolValue ("needUpdate", false);
			_normalOver = false;
		}

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);
			updateParams ();
		}

		public override void update (float dt)
		{
			base.update (dt);
			if (enemyExit) {
				updateEnemy (dt);
			}
			_currentRadian += _rotateAngleSpeed * dt;
			unit.fixAngle (_currentRadian);
			_currentRotateDelay += dt;
			// Once the elapsed time passes the remaining rotate time, isDone becomes true; the
			// angle keeps advancing until the owner stops the skill.
			if (_currentRotateDelay > _rotateDelay) {
				_normalOver = true;
			} else if (_needUpdate) {
				updateParams ();
			}
		}

		public override void stop ()
		{
			enemyUnit = null;
			base.stop ();
		}

		public override bool isDone ()
		{
			return _normalOver;
		}

		void updateParams ()
		{
			// Removes the time already spent from the budget, so each recompute has only the
			// remaining time left to finish the turn.
			_rotateDelay -= _currentRotateDelay;
			_currentRotateDelay = 0;
			_currentRadian = unit.radian - unit.fixRadian;
			Vector3 posEnemy = _enemyUnit.damageCenter;
			float targetRadian = unit.bodyCenter.radian (posEnemy) - _currentRadian;
			int targetAngle = targetRadian.toAngle ().toInt ();
			targetAngle = targetAngle % 360;	// 360度内都是一样的
			// Example: 270° becomes 360 × −1 + 270 = −90°, and −200° becomes 360 + (−200) = 160°,
			// so the turn never exceeds 180°.
			if (Mathf.Abs (targetAngle) > 180) {	// >180则 换个方向旋转
				targetAngle = 360 * (targetAngle > 0 ? -1 : 1) + targetAngle;
			}
			_rotateAngleSpeed = IntConvert.toRadian (targetAngle) / _rotateDelay;
		}

		void updateEnemy (float dt)
		{
			if (!enemyExit) {
				return;
			}
			if (enemyUnit.waitingDelete) {
				// After the enemy is removed, recomputing stops, because updateParams would read
				// the dropped enemy.
				enemyUnit = null;
				_needUpdate = false;
			}
		}

	}
}
