/*
 * Drives one shooter of HeroSkinWeapon4. For a set duration it fires through its listener at a
 * cooldown interval, while its aim swings back and forth between the min and max angle.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;
using Spine;

namespace GamePlay
{
	public class HeroSkinWeapon4ShootData
	{
		private float _currentEffectTime;
		private float _effectTime;
		private float _delay;
		private float _currentDelay;
		private float _cooldown;
		private float _maxAngle;
		private float _minAngle;
		private float _angleSpeed;
		private float _currentAngle;
		private int _index;

		public HeroSkinWeapon4ShootDataDelegate listener;

		public HeroSkinWeapon4ShootData (Dictionary<string, object> parameters)
		{
			_effectTime = parameters.floatValue("duration");
			_cooldown = parameters.floatValue("cooldown");
			_angleSpeed = parameters.floatValue("angleSpeed");
			var angleInfo = parameters.dictionaryValue("angle");
			_maxAngle = angleInfo.floatValue("max");
			_minAngle = angleInfo.floatValue("min");
		}

		public void reset ()
		{
			_delay = _cooldown;
			// Starting the counter at the cooldown makes the first update fire at once.
			_currentDelay = _cooldown;
			_currentAngle = _angleSpeed > 0 ? _maxAngle : _minAngle;
			_currentEffectTime = 0;
		}

		public void update (float dt)
		{
			if (isDone()) {
				return;
			}
			_currentDelay += dt;
			if (_currentDelay >= _delay) {
				createBullet();
				_currentDelay = 0;
			}
			
			_currentAngle += _angleSpeed * dt;
			// At a bound the angle clamps and the sweep reverses; from 25 with speed 60 and dt 0.1
			// toward a max of 30, it stops at 30 and the speed becomes -60.
			if (_currentAngle > _maxAngle) {
				_currentAngle = _maxAngle;
				_angleSpeed = -_angleSpeed;
			} else if (_currentAngle < _minAngle) {
				_currentAngle = _minAngle;
				_angleSpeed = -_angleSpeed;
			}
			
			_currentEffectTime += dt;
		}

		private void createBullet ()
		{
			listener.createBullet(_index, _currentAngle);
			_index++;
		}

		public bool isDone ()
		{
			return _currentEffectTime >= _effectTime;
		}
	}
}
