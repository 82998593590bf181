/*
 * Orbiting bullet that spreads from radius 0 to the configured radius over 20/30 of a second. It
 * then switches to ammo2 and keeps widening its radius at a steady speed. Because it turns at
 * _angleSpeed in every state, it spirals outward around the fixed _startPoint.
 */
using UnityEngine;

namespace GamePlay
{
	public class MiredWitchRotationBullet : MiredWitchBullet
	{
		MiredWitchBulletStatus _status;
		float _speed;

		MiredWitchBulletStatus status
		{
			get { return _status; }
			set
			{
				// Assigning the current status again does nothing, so the timer is not reset.
				if (_status == value)
				{
					return;
				}
				_status = value;
				_currentDelay = 0;
				if (_status == MiredWitchBulletStatus.StartSpread)
				{
					_delay = 20f / 30f;
					_startRadius = 0;
					_targetRadius = DictionaryConvert.floatValue(_config, "radius");
				}
				else if (_status == MiredWitchBulletStatus.Play)
				{
					sa.setAnimationForTrack(0, "ammo2", true);
				}
			}
		}

		protected override void prepareCreate()
		{
			base.prepareCreate();
			_currentRadius = 0;
			_speed = DictionaryConvert.floatValue(_config, "speed");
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
					status = MiredWitchBulletStatus.Play;
				}
			}
			else if (_status == MiredWitchBulletStatus.Play)
			{
				// The radius has no upper limit; the bullet is removed through the group's
				// leave-box check in the base class.
				_currentRadius += _speed * dt;
			}
			float rotation = this.rotation + _angleSpeed * dt;
			this.rotation = rotation;
			position = _startPoint + FloatConvert.toV3(FloatConvert.toRadian(rotation)) * FloatConvert.toMP(_currentRadius);
		}
	}
}
