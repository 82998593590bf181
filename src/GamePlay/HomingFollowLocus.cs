/*
 * Steers a unit at constant speed toward a target, turning its velocity by at most a fixed angle
 * per homing interval. The target comes from the config or, while none is alive, from SkillTarget
 * on each frame. Setting the target records its damage center and computes the remaining turn and
 * its sign. Homing stops once homingDuration elapses. initialize must run first, because
 * startWithUnit reads _config.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class HomingFollowLocus:Locus
	{
		private float _homingInterval;
		private float _homingRadian;
		private float _currentHomingInterval;
		private float _currentHomingRadianScale;

		private Vector3 _homingTargetVec;
		private float _homingTargetRadian;
		private Unit _targetUnit;
		private bool targetExist;
		private float _targetRadian;

		private bool _needRotate;
		private bool _canHoming;
		private float _currentHomingDelay;
		private float _homingDuration;

		private string target;

		/// <summary>
		/// Assigning null clears targetExist. A live unit also captures its current damage center
		/// as the homing point, which reruns the turn calculation.
		/// </summary>
		private Unit targetUnit
		{
			set
			{
				_targetUnit = value;
				targetExist = !(_targetUnit == null);
				if(targetExist)
				{
					homingTargetVec = _targetUnit.damageCenter;
				}
			}
		}

		public HomingFollowLocus ()
		{
		}

		private Vector3 homingTargetVec
		{
			get
			{
				return _homingTargetVec;
			}

			set
			{
				_homingTargetVec = value;
				Vector3 bulletUnitVec = unit.damageCenter;
				float reLinearVelocityAngle = Vector3Convert.radian(unit.getBodyVelocity());
				float targetBulletVec = Vector3Convert.radian(bulletUnitVec,_homingTargetVec);
				// The four-argument Vector3Convert.radian gives the size of the turn. The sign is
				// found below by checking whether rotating the heading by plus or minus that size
				// reproduces the bearing to the target.
				float bulletLinearVelocityVec = Vector3Convert.radian(bulletUnitVec,Mathf.Cos(reLinearVelocityAngle),Mathf.Sin(reLinearVelocityAngle ),_homingTargetVec );

				// Headings whose whole-degree value leaves 90 modulo 180, such as 90 or 270, are
				// compared by cosine and all others by sine. Values are scaled by 100 and turned
				// into integers. For example, with heading 0, bearing 0.5 and turn size 0.5, the
				// bearing and heading+turn give the same sine integer, so the turn is +0.5 with
				// scale 1. If neither sign matches, the previous turn and scale remain.
				int templateOfRot = ObjectConvert.toInt(FloatConvert.toAngle(reLinearVelocityAngle)) % 180;
				if(templateOfRot == 90)
				{
					int targetBulletVecTemp = ObjectConvert.toInt(Mathf.Cos(targetBulletVec) * 100);
					int bulletLinearVelocityVecTemp = ObjectConvert.toInt(Mathf.Cos(reLinearVelocityAngle+bulletLinearVelocityVec) * 100);
					int bulletLinearVelocityVecTemp1 = ObjectConvert.toInt(Mathf.Cos(reLinearVelocityAngle-bulletLinearVelocityVec) * 100);

					if(targetBulletVecTemp == bulletLinearVelocityVecTemp)
					{
						_homingTargetRadian = bulletLinearVelocityVec;
						_currentHomingRadianScale = 1;
					}
					else if(targetBulletVecTemp == bulletLinearVelocityVecTemp1)
					{
						_homingTargetRadian = -bulletLinearVelocityVec;
						_currentHomingRadianScale = -1;
					}
				}
				else
				{
					int targetBulletVecTemp = ObjectConvert.toInt(Mathf.Sin(targetBulletVec) * 100);
					int bulletLinearVelocityVecTemp = ObjectConvert.toInt(Mathf.Sin(reLinearVelocityAngle+bulletLinearVelocityVec) * 100);
					int bulletLinearVelocityVecTemp1 = ObjectConvert.toInt(Mathf.Sin(reLinearVelocityAngle-bulletLinearVelocityVec) * 100);

					if(targetBulletVecTemp == bulletLinearVelocityVecTemp)
					{
						_homingTargetRadian = bulletLinearVelocityVec;
						_currentHomingRadianScale = 1;
					}
					else if(targetBulletVecTemp == bulletLinearVelocityVecTemp1)
					{
						_homingTargetRadian = -bulletLinearVelocityVec;
						_currentHomingRadianScale = -1;
					}
				}
			}
		}

		/// <summary>
		/// Starts with the unit.
		/// </summary>
		/// <param name="unit">Unit.</param>
		override public void startWithUnit(Unit unit)
		{
			// base.startWithUnit runs first because updateParams may set targetUnit, whose setter
			// reads the unit's damage center and velocity.
			base.startWithUnit(unit);
			updateParams(_config);
			
			_canHoming = true;

			object startRadianObject;
			// Initial heading uses an explicit startRadian if present. Otherwise a bullet faces
			// right or left by its source unit's scaleX, and a boss by its own scaleX. Other units
			// keep their current velocity.
			if(_config.TryGetValue("startRadian", out startRadianObject))
			{
				updateLinearVelocityWithAngle(ObjectConvert.toFloat(startRadianObject));
			}
			else if(this.unit.group == UnitGroup.Bullet)
			{
				Bullet bullet = (Bullet)this.unit;
				updateLinearVelocityWithAngle(bullet.sourceUnit.scaleX > 0 ? 0 : FC.PI);
			}
			else if(this.unit.group == UnitGroup.Boss)
			{
				updateLinearVelocityWithAngle(this.unit.scaleX > 0 ? 0 : FC.PI);
			}

			_targetRadian = Vector3Convert.radian(this.unit.getBodyVelocity());
		}

		/// <summary>
		/// Update the specified dt.
		/// </summary>
		/// <param name="dt">Dt.</param>
		override public void update(float dt)
		{
			base.update(dt);


			// A target marked for deletion is dropped, so a replacement is searched in the same
			// frame.
			if (targetExist&&_targetUnit.waitingDelete) {
				targetUnit = null;
			}

			if(!targetExist){
				SkillTarget skillTarget= SkillTarget.getSkillTarget(target);
				skillTarget.dataSource=this;
				targetUnit=skillTarget.getFirstTarget();
			}

			// Turns happen once per _homingInterval seconds, and only while the homing point is
			// not the zero vector.
			if(_canHoming)
			{
				_currentHomingInterval += dt;
				if(_currentHomingInterval>=_homingInterval)
				{
					_currentHomingInterval = 0;
					if(_homingTargetVec != Vector3.zero)
					{
						updateHomingRadian();
					}
				}
			}

			if(_speedDirty)
			{
				updateLinearVelocityWithAngle(_targetRadian);
				_speedDirty = false;
			}

			if(_continuousUpdate)
			{
				updateLinearVelocityWithAngle(_targetRadian);
			}
			// A zero homingDuration means homing never ends; otherwise homing is switched off for
			// good after that many seconds.
			if(!FloatConvert.isZero(_homingDuration) && _canHoming )
			{
				_currentHomingDelay += dt;
				if(_currentHomingDelay >= _homingDuration)
				{
					_canHoming = false;
				}
			}
		}

		/// <summary>
		/// Stop this instance.
		/// </summary>
		override public void stop()
		{
			unit.removeLinearVelocity();
			targetUnit = null;
			base.stop();
		}

		/// <summary>
		/// Updates the homing angle.
		/// </summary>
		private void updateHomingRadian()
		{
			// Turns the heading by up to _homingRadian in the stored direction: a remainder of 0.5
			// with a 0.2 cap and scale 1 turns 0.2, 0.2, then 0.1. When nothing remains, the
			// homing point is refreshed from the live target or recomputed from the last point,
			// which starts a new turn.
			if(FloatConvert.isZero(Mathf.Abs(_homingTargetRadian)))
			{
				return;
			}

			float homingAngle = Mathf.Min(Mathf.Abs(_homingTargetRadian),Mathf.Abs(_homingRadian))*_currentHomingRadianScale;
			float currentVelRadian = Vector3Convert.radian(unit.getBodyVelocity());
			float targetVelRadian = currentVelRadian+homingAngle;
			updateLinearVelocityWithAngle(targetVelRadian);

			_targetRadian = targetVelRadian;
			_homingTargetRadian -= homingAngle;
			if(FloatConvert.isZero(Mathf.Abs(_homingTargetRadian)))
			{
				if(targetExist)
				{
					homingTargetVec = _targetUnit.damageCenter;
				}
				else
				{
					homingTargetVec = _homingTargetVec;
				}
			}
		}

		/// <summary>
		/// Updates the parameters.
		/// </summary>
		/// <param name="parameters">Parameters.</param>
		private void updateParams(Dictionary<string,object> parameters)
		{
			_currentHomingDelay = 0;
			_currentHomingInterval = 0;
			_currentHomingRadianScale = 0;
			_homingInterval = parameters.floatValue("homingInterval");
			_homingRadian = FloatConvert.toRadian(parameters.floatValue("homingAngle"));
			targetUnit = parameters.objectValue("targetUnit") as Unit;
			_needRotate = parameters.boolValue("needRotate");

			// The target kind is read from the nested "target" dictionary and defaults to enemies.
			target = parameters.dictionaryValue("target").stringValue("target",SkillTarget.TargetEnemy);
			_homingDuration = parameters.floatValue("homingDuration");
		}

		/// <summary>
		/// Updates the linear velocity with angle.
		/// </summary>
		/// <param name="angle">Angle.</param>
		private void updateLinearVelocityWithAngle(float angle)
		{
			unit.updateLinearVelocity(_speed, angle);

			// Bullets align their angle with the new velocity. Bosses with needRotate flip scaleX
			// by velocity and take a rotation from the angle between straight up and the stored
			// _targetRadian, mirrored by scaleX. updateHomingRadian assigns that _targetRadian
			// only after this call.
			if(unit.group == UnitGroup.Bullet)
			{
				Bullet bullet = (Bullet)unit;
				bullet.fixAngleByLinearVelocity();
			}
			else if(unit.group == UnitGroup.Boss && _needRotate)
			{
				unit.updateScaleXByLinearVelocity();
				Vector3 handVec=unit.bodyCenter;
				Vector3 beginVec=handVec;
				Vector3 endVec = new Vector3(handVec.x + Mathf.Cos(_targetRadian), handVec.y + Mathf.Sin(_targetRadian));
				float yourLoveAngle =Vector3Convert.angle(beginVec,Mathf.Cos(FC.PI_2),Mathf.Sin(FC.PI_2),endVec);
				unit.rotation=(90f-yourLoveAngle)*unit.scaleX;
			}
		}
	}
}
