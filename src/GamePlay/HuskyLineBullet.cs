/*
 * Bullet that flies along a Bezier curve taken from config and ends when the locus reports
 * arrival. Creation sets Prepare, which disables damage and moves straight on to Attack. Attack
 * starts the curve locus and the looped track, and arriveTarget during Attack switches to Over,
 * which marks the bullet for deletion. The status property is virtual, so subclasses can add their
 * own damage settings for each stage.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace GamePlay
{
	public class HuskyLineBullet : MonsterBullet
	{
		HuskyLineBulletStatus _status;

		public HuskyLineBullet()
		{ 
		}

		protected virtual HuskyLineBulletStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				if(_status == value)
				{
					return;
				}
				_status = value;
				if(_status == HuskyLineBulletStatus.Prepare)
				{
					_damageObject.damageType = DamageType.None;
					// This assignment goes through the virtual property, so a subclass override
					// also runs when Attack is entered.
					status = HuskyLineBulletStatus.Attack;
				}
				else if(_status == HuskyLineBulletStatus.Attack)
				{
					Dictionary<string, object> config = new Dictionary<string, object>();
					config["curve"] = getBezierCurveLocations(_config.listValue("curve"), true);
					// Rotation along the curve defaults to on unless the config provides
					// needRotate.
					config["needRotate"] = true;
					if(_config.ContainsKey("needRotate"))
					{
						config["needRotate"] = _config["needRotate"];
					}
					triggerLocus(config, LocusType.Bezier);
					sa.setAnimationForTrack(0, _config["track"].toString(), true);
				}
				else if(_status == HuskyLineBulletStatus.Over)
				{
					deleteLater = true;
				}
			}
		}



		protected override void Awake()
		{
			base.Awake();
			_needUpdateFixture = true;
		}

		protected override void prepareCreate()
		{
			base.prepareCreate();
			_fixAngleType = FixAngleType.None;
			_checkContactSpaceStrings = null;
		}

		protected override void createExtraParts()
		{
			base.createExtraParts();
			status = HuskyLineBulletStatus.Prepare;
			// Spine events raised by the animation are passed on to runAnimationEvent.
			sa.state.Event += (trackEntry, e) => {
				runAnimationEvent(e);
			};
		}

		public override void arriveTarget (Skill skill)
		{
			// An arrival in any stage other than Attack is ignored.
			if(_status == HuskyLineBulletStatus.Attack)
			{
				status = HuskyLineBulletStatus.Over;
			}
		}
	}
}
