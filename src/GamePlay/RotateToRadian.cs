/*
 * Turns the unit to the fixed "targetRadian" over "rotateDelay" seconds. updateParams turns the
 * remaining angle, reduced to at most ±180° in whole degrees, into a constant angular speed. With
 * "needUpdate", it recomputes that speed each frame against the time left. isDone becomes true
 * once the elapsed time is greater than the rotate time.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{

	public class RotateToRadian:SkillInterval
	{

		float _rotateAngleSpeed;	// 角速度
		float _currentRadian;	// 当前弧度
		float _rotateDelay;	// 旋转时间
		float _currentRotateDelay;	// 当前旋转时间
		float _targetRadian; // 目标弧度
		bool _normalOver;	// 完成度量
		bool _needUpdate;	// 持续跟随更新

		public RotateToRadian ()
		{

		}

		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);
			_targetRadian = parameters.floatValue ("targetRadian", 0);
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
			_currentRadian += _rotateAngleSpeed * dt;
			unit.fixAngle (_currentRadian);
			_currentRotateDelay += dt;
			if (_currentRotateDelay > _rotateDelay) {
				_normalOver = true;
			} else if (_needUpdate) {
				updateParams ();
			}
		}

		public override bool isDone ()
		{
			return _normalOver;
		}

		void updateParams ()
		{
			_rotateDelay -= _currentRotateDelay;
			_currentRotateDelay = 0;
			// The working radian leaves out the unit's fixRadian offset, which matches the value
			// passed back into fixAngle in update.
			_currentRadian = unit.radian - unit.fixRadian;
			float targetRadian = _targetRadian - _currentRadian;
			// The gap is truncated to whole degrees. For example, a target of 3π/2 from 0 gives
			// 270°, which becomes −90°, so the unit turns a quarter turn the other way.
			int targetAngle = targetRadian.toAngle ().toInt ();
			targetAngle = targetAngle % 360;	// 360度内都是一样的
			if (Mathf.Abs (targetAngle) > 180) {	// >180则 换个方向旋转
				targetAngle = 360 * (targetAngle > 0 ? -1 : 1) + targetAngle;
			}
			// A rotateDelay of 0 divides by zero here, and isDone is reached on the first update
			// that adds time.
			_rotateAngleSpeed = IntConvert.toRadian (targetAngle) / _rotateDelay;
		}
	}

}
