/*
 * Radial light effect made of a center skeleton plus a ring of evenly spaced beams, each beam with
 * its own rectangular fixture. After a preparation time it spins through a configured list of
 * rotation steps, then plays closing animations and deletes itself. The status setter loads each
 * stage and update advances them on timers. The Rotate stage re-enters itself once for each entry
 * in the "rotate" list. The bullet also ends early when its source unit is pending deletion.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
	public class HelperSunlightBullet : MonsterBullet
	{
		float _currentDelay;
		float _delay;
		float _width;
		float _height;
		float _currentSaDelay;
		float _saDelay;
		int _currentCount;
		int _count;

		/// <summary>
		/// Holds one skeleton per beam; they are created in createNode and switched to the closing
		/// animation in Over.
		/// </summary>
		List<SkeletonAnimation> _lightSas;
	
		HelperSunlightBulletStatus _status;

		public HelperSunlightBullet()
		{ 
		}

		HelperSunlightBulletStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				// There is no same-value check, because setting Rotate again is how the next
				// rotation step gets loaded.
				_status = value;
				_currentDelay = 0;
				if(_status == HelperSunlightBulletStatus.Prepare)
				{
					_delay = _config.floatValue("prepareTime");
				}
				else if(_status == HelperSunlightBulletStatus.Stay)
				{
					maskType = BulletMaskType.DisableAllBulletMask;
					_count = _config.listValue("rotate").Count;

					_currentCount = 0;
					// Stay hands over to Rotate at once, so update never sees Stay.
					status = HelperSunlightBulletStatus.Rotate;
				}
				else if(_status == HelperSunlightBulletStatus.Rotate)
				{
					Dictionary<string, object> config =  _config.listValue("rotate").dictionaryValue(_currentCount);
					float angle = config.floatValue("angle");
					float angleSpeed = config.floatValue("angleSpeed");
					// Step time is the angle divided by the angular speed, so 180 at 90 gives 2.
					// The sign of angleSpeed sets the direction of the turn.
					_delay = Mathf.Abs(angle / angleSpeed);
					updateAngularVelocity(angleSpeed.toRadian());
					_currentCount++;
				}
				else if(_status == HelperSunlightBulletStatus.Over)
				{
					maskType = BulletMaskType.None;
					foreach(SkeletonAnimation each in _lightSas)
					{
						var trackEntry = each.setAnimationForTrack(0, "petskills6", false);
						// All beams share the closing animation, so the last one's length becomes
						// the final delay.
						_delay = trackEntry.Animation.Duration;
					}
					sa.setAnimationForTrack(0, "petskills3", false);
				}
			}
		}

		protected override void prepareCreate()
		{
			base.prepareCreate();

			_animeSkeletonName = "eft_petskills_27";
			_animeType = UnitAnimeType.Skeleton;
			_width = Space.OriginSize.x;
			_height = FloatConvert.toMP(1);
			_deleteAnimeType = BulletDeleteAnimeType.Valid;
			_triggerDamageAnimeString = "eft_impact_70.impact1";
			_lightSas = new List<SkeletonAnimation>();
			_needUpdateFixture = false;
			maskType = BulletMaskType.DisableAllBulletMask;
			canResistEnemyBullet = true;
		}

		protected override void createFixture()
		{
			int count = _config.intValue("count");
			float startAngle = _config.floatValue("startAngle");
			float startRadian = FloatConvert.toRadian(startAngle);
			// The beams are spread evenly: with count 4 and startAngle 0 they sit at 0, π/2, π and
			// 3π/2.
			float offsetRotation = FC.PI * 2 / count;
			for (int i = 0; i < count; ++i)
			{
				float r = startRadian + i * offsetRotation;
				float width = _width * 0.5f;
				float height = _height * 0.5f;
				// Each shape is half _width by half _height and is centered half a width out along
				// direction r, so it reaches outward from the bullet's center.
				PolygonCollider2DShape shape = new PolygonCollider2DShape(width, height, FloatConvert.toV2(r) * width, r);
				createFixture(shape);
			}
			// Putting the center of mass at the origin makes the body spin about the bullet's
			// center.
			body.centerOfMass = Vector3.zero;
			// The mask goes back to None once the fixtures exist; Stay sets it again and Over
			// clears it.
			maskType = BulletMaskType.None;
		}

		protected override void createNode()
		{
			base.createNode();

			int count = _config.intValue("count");
			float startAngle = _config.floatValue("startAngle");
			// This is the same spacing as the fixtures, in degrees, used for node rotation.
			float offsetRotation = 360.0f / count;

			for (int i = 0; i < count; ++i)
			{
				float angle = startAngle + i * offsetRotation;

				SkeletonAnimation lightSa = cacheMgr.getSkeletonAnimationForKey("eft_petskills_27", false);
				node.addChild(lightSa);
				TrackEntry trackEntry = lightSa.setAnimationForTrack(0, "petskills4", false);
				// Each beam plays petskills4 once and then loops petskills5 after it.
				lightSa.state.AddAnimation(0, "petskills5", true, trackEntry.Animation.Duration);
				lightSa.rotation = angle;
				_lightSas.Add(lightSa);
			}
			TrackEntry trackEntry2 = sa.setAnimationForTrack(0, "petskills1", false);
			sa.state.AddAnimation(0, "petskills2", true, trackEntry2.Animation.Duration);
		}

		protected override void createExtraParts()
		{
			base.createExtraParts();
			_checkContactSpaceStrings = null;
			_damageObject.damageType = DamageType.multiple;
			status = HelperSunlightBulletStatus.Prepare;
		}

		public override void update (float dt)
		{
			base.update (dt);

			if(_status == HelperSunlightBulletStatus.Prepare)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					status = HelperSunlightBulletStatus.Stay;
				}
			}
			else if(_status == HelperSunlightBulletStatus.Rotate)
			{
				fixAngleByBody();
				// Counter-rotating the center skeleton keeps it upright while the node turns with
				// the body.
				sa.rotation = -node.rotation;
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					// When the timer runs out, the step count decides between loading the next
					// step and closing.
					if(_currentCount >= _count)
					{
						status = HelperSunlightBulletStatus.Over;
					}
					else
					{
						status = HelperSunlightBulletStatus.Rotate;
					}
				}
			}
			else if(_status == HelperSunlightBulletStatus.Over)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					deleteLater = true;
				}
			}

			// The bullet also ends if its source unit is pending deletion, whatever stage it is
			// in.
			if(sourceUnit.waitingDelete)
			{
				deleteLater = true;
			}
		}
	}
}
