/*
 * Drives the boss through the same Prepare, Stay, StayOver and Over phases as the first stave.
 * Stay ticks the round object until roundStop, StayOver lets the current loop finish, and Over
 * raises _normalOver. Its cycleMissile bullets are laid out around the boss. Each target angle
 * gets one point on a half circle on the side the boss faces, and each point gets two missiles
 * that start half a turn apart and know about each other.
 */
namespace GamePlay
{
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using UnityEngine;

	public class RockKingSecondStave : RockKingSkill
	{
		private float _currentDelay;

		private float _delay;

		private float _currentEffectTime;

		private RockKingSecondStaveStatus _status;

		private RockKingSecondStaveStatus status
		{
			set
			{
				this._status = value;
				this._currentDelay = 0f;
				Boss unit = (Boss) base.unit;
				if (this._status == RockKingSecondStaveStatus.Prepare)
				{
					unit.removeLinearVelocity();
					this._delay = unit.setTrackByStatus(base.skillPrepareTrack, false);
				}
				else if (this._status == RockKingSecondStaveStatus.Stay)
				{
					unit.setTrackByStatus(base.skillTrack, false);
					this._currentEffectTime = 0f;
					this._roundObject.start();
				}
				else if (this._status == RockKingSecondStaveStatus.StayOver)
				{
					float trackAnimateDelay = unit.getTrackAnimateDelay(unit.track);
					// Time left in the current loop. For example, a loop of 0.4 with 1.0 elapsed
					// gives Ceil(2.5) × 0.4 − 1.0 = 0.2.
					this._delay = (Mathf.Ceil(this._currentEffectTime / trackAnimateDelay) * trackAnimateDelay) - this._currentEffectTime;
				}
				else if (this._status == RockKingSecondStaveStatus.Over)
				{
					this._delay = unit.setTrackByStatus(base.skillOverTrack, false);
				}
			}
			get
			{
				return this._status;
			}
		}

		public RockKingSecondStave()
		{
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			this.status = RockKingSecondStaveStatus.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (this._status == RockKingSecondStaveStatus.Prepare)
			{
				this._currentDelay += dt;
				if (this._currentDelay >= this._delay)
				{
					this.status = RockKingSecondStaveStatus.Stay;
				}
			}
			else if (this._status == RockKingSecondStaveStatus.Stay)
			{
				this._currentEffectTime += dt;
				this._roundObject.update(dt);
			}
			else if (this._status == RockKingSecondStaveStatus.StayOver)
			{
				this._currentDelay += dt;
				if (this._currentDelay >= this._delay)
				{
					this.status = RockKingSecondStaveStatus.Over;
				}
			}
			else if (this._status == RockKingSecondStaveStatus.Over)
			{
				this._currentDelay += dt;
				if (this._currentDelay >= this._delay)
				{
					this._normalOver = true;
				}
			}
		}

		protected override void createCycleBullet(Dictionary<string, object> bulletObj)
		{
			Boss unit = (Boss) base.unit;
			Dictionary<string, object> parameters = DictionaryConvert.copy(bulletObj);
			parameters["nodeFixAngle"] = 90;
			parameters["bodyFixRadian"] = -FC.PI_2;
			base.updateBulletProperty(parameters, "cycleMissile");
			object radius;
			object collisionBox;
			// Only when both the radius and the collision box are present: the radius is written
			// into the x of the box returned by copy(), and that box replaces the entry.
			if (parameters.TryGetValue("radius", out radius) && parameters.TryGetValue("collisionBox", out collisionBox))
			{
				BulletCollisionBoxObject box = ((BulletCollisionBoxObject) collisionBox).copy() as BulletCollisionBoxObject;
				box.x = ObjectConvert.toFloat(radius, 0f);
				parameters["collisionBox"] = box;
			}
			List<object> angles = DictionaryConvert.listValue(parameters, "angle", null);
			Vector3 position = unit.position;
			Vector2 bodyCollisionSize = unit.getBodyCollisionSize();
			// The spawn distance is half the diagonal of the body collision size, after
			// FloatConvert.toMP.
			float distance = Mathf.Sqrt((bodyCollisionSize.x * bodyCollisionSize.x) + (bodyCollisionSize.y * bodyCollisionSize.y));
			distance = FloatConvert.toMP(distance) * 0.5f;
			float startAngle = 90f;
			float endAngle = -90f;
			// Facing right, the arc sweeps from 90 down to −90. With a negative scaleX it sweeps
			// from 90 up to 270 instead.
			if (unit.node.scaleX < 0f)
			{
				startAngle = 90f;
				endAngle = 270f;
			}
			// One sector per configured angle. With no "angle" list there is a single sector that
			// aims at the current enemy.
			int count = 1;
			if (angles != null)
			{
				count = angles.Count;
			}
			// For example, three angles while facing right give a step of −60. The sectors are
			// then 90..30, 30..−30 and −30..−90, with midpoints 60, 0 and −60.
			float step = (endAngle - startAngle) / count;
			for (int i = 0; i < count; i++)
			{
				float fromAngle = startAngle + (step * i);
				float toAngle = startAngle + (step * (i + 1));
				// Adds a random share of one step, from toWDRandom01(0.5), to the sector's
				// midpoint.
				float angle = ((fromAngle + toAngle) * 0.5f) + (step * FloatConvert.toWDRandom01(0.5f));
				float radian = FloatConvert.toRadian(angle);
				Vector3 point = position + ((distance * FloatConvert.toV3(radian)));
				parameters["point"] = point;
				if (angles != null)
				{
					float targetRadian = unit.getRadianByStraightUp(ObjectConvert.toFloat(angles[i], 0f));
					parameters["targetRadian"] = targetRadian;
				}
				else
				{
					Unit currentEnemy = unit.getCurrentEnemy();
					float targetRadian = Vector3Convert.radian(point, currentEnemy.damageCenter, 0);
					parameters["targetRadian"] = targetRadian;
				}
				List<Unit> associatedUnits = new List<Unit>();
				// Two missiles per point, with startRadian 0 and PI. The same parameters
				// dictionary is updated before each createUnit call.
				for (int j = 0; j < 2; j++)
				{
					parameters["startRadian"] = FC.PI * j;
					Unit item = unit.unitMgr.createUnit(UnitGroup.Bullet, "RockKingCycleMissileBullet", parameters, -1);
					associatedUnits.Add(item);
				}
				// Each missile in the pair gets the same list, which holds both missiles.
				foreach (RockKingCycleMissileBullet bullet in associatedUnits)
				{
					bullet.associatedUnits = associatedUnits;
				}
			}
		}

		public override void roundStop(RoundObject roundObject)
		{
			this.status = RockKingSecondStaveStatus.StayOver;
		}
	}
}
