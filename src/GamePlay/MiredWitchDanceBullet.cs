/*
 * Orbiting bullet whose radius steps through a list of configured circles while its center drifts
 * in a straight line. It first spreads from radius 0 to the first circle's radius, then waits for
 * waitTime. In Play it eases from the current radius to each next circle's radius over that
 * circle's time, cycling through the list without end. Position is recomputed every frame from
 * _startPoint, the rotation angle and the current radius.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class MiredWitchDanceBullet : MiredWitchBullet
	{
		int _currentCircleIndex;
		List<object> _circles;
		MiredWitchBulletStatus _status;
		Vector3 _speed;

		MiredWitchBulletStatus status
		{
			get { return _status; }
			set
			{
				_status = value;
				_currentDelay = 0;
				if (_status == MiredWitchBulletStatus.StartSpread)
				{
					// The spread lasts 20/30 of a second.
					_delay = 20f / 30f;
					var circle = ObjectConvert.toDictionary(_circles[0]);
					_startRadius = 0;
					_targetRadius = DictionaryConvert.floatValue(circle, "radius");
				}
				else if (_status == MiredWitchBulletStatus.StartRadian)
				{
					_delay = DictionaryConvert.floatValue(_config, "waitTime");
					sa.setAnimationForTrack(0, "ammo2", true);
				}
				else if (_status == MiredWitchBulletStatus.Play)
				{
					_currentCircleIndex++;
					// Play starts from index 1 because the spread already used circles[0]. With
					// circles of radius 2 and 4 the radius goes 4, 2, 4 and so on, and with a
					// single circle it stays the same.
					var circle = ObjectConvert.toDictionary(_circles[_currentCircleIndex % _circles.Count]);
					_startRadius = _currentRadius;
					_targetRadius = DictionaryConvert.floatValue(circle, "radius");
					_delay = DictionaryConvert.floatValue(circle, "time");
				}
			}
		}

		protected override void prepareCreate()
		{
			base.prepareCreate();
			_currentCircleIndex = 0;
			_currentRadius = 0;
			_circles = DictionaryConvert.listValue(_config, "circles");
			// Drift velocity is the configured speed along the direction of targetRadian.
			_speed = FloatConvert.toMP(DictionaryConvert.floatValue(_config, "speed")) * FloatConvert.toV3(DictionaryConvert.floatValue(_config, "targetRadian"));
		}

		protected override void createExtraParts()
		{
			base.createExtraParts();
			status = MiredWitchBulletStatus.StartSpread;
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (_status == MiredWitchBulletStatus.StartSpread)
			{
				_currentDelay += dt;
				_currentRadius = (_targetRadius - _startRadius) * Mathf.Clamp01(_currentDelay / _delay) + _startRadius;
				if (_currentDelay >= _delay)
				{
					status = MiredWitchBulletStatus.StartRadian;
				}
			}
			else if (_status == MiredWitchBulletStatus.StartRadian)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MiredWitchBulletStatus.Play;
				}
			}
			else if (_status == MiredWitchBulletStatus.Play)
			{
				_currentDelay += dt;
				_currentRadius = (_targetRadius - _startRadius) * Mathf.Clamp01(_currentDelay / _delay) + _startRadius;
				if (_currentDelay >= _delay)
				{
					// Re-entering Play resets the timer and loads the next circle.
					status = MiredWitchBulletStatus.Play;
				}
			}
			float rotation = this.rotation;
			// The center moves and the angle turns only in states ordered after StartRadian in the
			// enum; before that, the bullet grows in place.
			if (_status > MiredWitchBulletStatus.StartRadian)
			{
				_startPoint += _speed * dt;
				rotation += _angleSpeed * dt;
			}
			this.rotation = rotation;
			position = _startPoint + FloatConvert.toV3(FloatConvert.toRadian(rotation)) * FloatConvert.toMP(_currentRadius);
		}
	}
}
