/*
 * Drives the boss through Prepare, then a repeated Stay, then StayOver and Over. Each entry into
 * Stay picks the next animation variant from a fixed table and replays the skill track for one
 * pass. Only the first Stay starts the round object. A roundStop callback turns the current pass
 * into StayOver, which finishes that pass before Over raises _normalOver. With the config's
 * controlZoneControl set, stop marks the unit with CreateZCBullet, and after that zone-control
 * bullets are no longer created.
 */
namespace GamePlay
{
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using UnityEngine;

	public class RockKingThirdStave : RockKingSkill
	{
		private float _currentDelay;

		private float _delay;

		/// <summary>
		/// Number of Stay entries. It selects the variant and stops the round from being restarted.
		/// </summary>
		private int _currentAnimeCount;

		private float _currentEffectTime;

		private RockKingThirdStaveStatus _status;

		private RockKingThirdStaveStatus status
		{
			set
			{
				this._status = value;
				Boss boss = (Boss) base.unit;
				if (this._status == RockKingThirdStaveStatus.Prepare)
				{
					boss.removeLinearVelocity();
					this._delay = boss.setTrackByStatus(base.skillPrepareTrack, false);
				}
				else if (this._status == RockKingThirdStaveStatus.Stay)
				{
					string spliceKey = boss.data.getSpliceKey(this._otherConfigName);
					string[] variants = new string[] { "1", "1", "2", "2", "2", "3", "3", "3", "3" };
					// Counts 0–1 use "1", 2–4 use "2" and 5–8 use "3"; count 9 wraps back to "1".
					string variant = variants[this._currentAnimeCount % variants.Length];
					boss.setOtherInfo(spliceKey, variant);
					this._delay = boss.setTrackByStatus(base.skillTrack, true);
					if (this._currentAnimeCount == 0)
					{
						this._roundObject.start();
					}
					this._currentAnimeCount++;
				}
				else if (this._status == RockKingThirdStaveStatus.StayOver)
				{
					// This must run before _currentDelay is cleared below. It leaves the rest of
					// the pass, for example 1.0 − 0.4 = 0.6.
					this._delay -= this._currentDelay;
				}
				else if (this._status == RockKingThirdStaveStatus.Over)
				{
					this._delay = boss.setTrackByStatus(base.skillOverTrack, false);
				}
				this._currentDelay = 0f;
			}
			get
			{
				return this._status;
			}
		}

		public RockKingThirdStave()
		{
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			this.status = RockKingThirdStaveStatus.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (this._status == RockKingThirdStaveStatus.Prepare)
			{
				this._currentDelay += dt;
				if (this._currentDelay >= this._delay)
				{
					this.status = RockKingThirdStaveStatus.Stay;
				}
			}
			else if (this._status == RockKingThirdStaveStatus.Stay)
			{
				this._roundObject.update(dt);
				// Checked again because roundObject.update may call roundStop, which switches to
				// StayOver.
				if (this._status == RockKingThirdStaveStatus.Stay)
				{
					this._currentDelay += dt;
					if (this._currentDelay >= this._delay)
					{
						// Entering Stay again replays the track with the next variant and resets
						// the timer.
						this.status = RockKingThirdStaveStatus.Stay;
					}
				}
			}
			else if (this._status == RockKingThirdStaveStatus.StayOver)
			{
				this._currentDelay += dt;
				if (this._currentDelay >= this._delay)
				{
					this.status = RockKingThirdStaveStatus.Over;
				}
			}
			else if (this._status == RockKingThirdStaveStatus.Over)
			{
				this._currentDelay += dt;
				if (this._currentDelay >= this._delay)
				{
					this._normalOver = true;
				}
			}
		}

		public override void stop()
		{
			if (DictionaryConvert.boolValue(this._config, "controlZoneControl", false))
			{
				this.unit.setOtherInfo("CreateZCBullet", true);
			}
			base.stop();
		}

		protected override void createCycleBullet(Dictionary<string, object> bulletObj)
		{
			Boss boss = (Boss) base.unit;
			Dictionary<string, object> parameters = DictionaryConvert.copy(bulletObj);
			parameters["nodeFixAngle"] = 90;
			parameters["bodyFixRadian"] = -FC.PI_2;
			base.updateBulletProperty(parameters, "cycleMissile");
			object radius;
			object collisionBox;
			if (parameters.TryGetValue("radius", out radius) && parameters.TryGetValue("collisionBox", out collisionBox))
			{
				BulletCollisionBoxObject box = ((BulletCollisionBoxObject) collisionBox).copy() as BulletCollisionBoxObject;
				box.x = ObjectConvert.toFloat(radius, 0f);
				parameters["collisionBox"] = box;
			}
			int count = 1;
			List<object> angles = DictionaryConvert.listValue(parameters, "angle", null);
			if (angles != null)
			{
				count = angles.Count;
			}
			// Every missile starts from the same bone point. Only the target radian differs.
			Vector3 point = this.getBonePointByOtherConfig();
			for (int i = 0; i < count; i++)
			{
				parameters["point"] = point;
				if (angles != null)
				{
					float targetRadian = boss.getRadianByStraightUp(ObjectConvert.toFloat(angles[i], 0f));
					parameters["targetRadian"] = targetRadian;
				}
				else
				{
					Unit currentEnemy = boss.getCurrentEnemy();
					float targetRadian = Vector3Convert.radian(point, currentEnemy.damageCenter, 0);
					parameters["targetRadian"] = targetRadian;
				}
				List<Unit> associatedUnits = new List<Unit>();
				for (int j = 0; j < 2; j++)
				{
					parameters["startRadian"] = FC.PI * j;
					Unit missile = boss.unitMgr.createUnit(UnitGroup.Bullet, "RockKingCycleMissileBullet", parameters, -1);
					associatedUnits.Add(missile);
				}
				foreach (RockKingCycleMissileBullet bullet in associatedUnits)
				{
					bullet.associatedUnits = associatedUnits;
				}
			}
		}

		protected override void createZoneControlBullet(Dictionary<string, object> bulletObj)
		{
			bool controlZoneControl = DictionaryConvert.boolValue(this._config, "controlZoneControl", false);
			bool created = this.unit.getBoolFromOtherInfo("CreateZCBullet");
			// Skips creation only when the config flag is set and stop has already marked the
			// unit.
			if (controlZoneControl && created)
			{
				return;
			}
			base.createZoneControlBullet(bulletObj);
		}

		public override void updateBulletProperty(Dictionary<string, object> parameters, string key)
		{
			base.updateBulletProperty(parameters, key);
			if (key == "zoneControl")
			{
				// Zone-control bullets from this stave also get deleteBySource.
				parameters["deleteBySource"] = true;
			}
		}

		public override void roundStop(RoundObject roundObject)
		{
			this.status = RockKingThirdStaveStatus.StayOver;
		}
	}
}
