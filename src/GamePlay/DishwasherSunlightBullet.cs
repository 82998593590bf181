/*
 * Creates a boss beam attached to a bone of its source boss. On each frame it is moved to that
 * bone's position. It runs a three-phase timer: the Prepare animation length, then "duration"
 * seconds of looping, then the Over animation length, after which it is marked for deletion. It
 * also marks itself for deletion as soon as its source is waiting for deletion. Damage is of the
 * multiple type, with a hit effect and a background mask below the hero.
 */
using UnityEngine;
using GamePlay;

/// <summary>
/// The phases run in order: Prepare, then Stay, then Over, then deletion.
/// </summary>
public enum DishwasherSunlightBulletStatus
{
	Prepare,
	Stay,
	Over,
}

namespace GamePlay
{
	public class DishwasherSunlightBullet : BossBullet
	{
		private float _currentDelay;
		private float _delay;
		private DishwasherSunlightBulletStatus _status;
		
		public DishwasherSunlightBullet ()
		{
		}
		
		/// <summary>
		/// Each assignment resets the timer. Prepare and Over time themselves by their animation
		/// length, and Stay by the config "duration".
		/// </summary>
		private DishwasherSunlightBulletStatus status
		{
			get { return _status; }
			set
			{
				_status = value;
				_currentDelay = 0;
				
				if (_status == DishwasherSunlightBulletStatus.Prepare)
				{
					var ts = sa.setAnimationForTrack (0, "ammo1", false, 0);
					_delay = ts.Animation.Duration;
				}
				
				else if (_status == DishwasherSunlightBulletStatus.Stay)
				{
					sa.setAnimationForTrack (0, "ammo2", true, 0);
					_delay = DictionaryConvert.floatValue (_config, "duration");
				}
				
				else if (_status == DishwasherSunlightBulletStatus.Over)
				{
					var ts = sa.setAnimationForTrack (0, "ammo3", false, 0);
					_delay = ts.Animation.Duration;
				}
			}
		}
		
		protected override void prepareCreate()
		{
			base.prepareCreate ();
			
			_animeSkeletonName = "eft_ammo_90";
			_animeType = UnitAnimeType.Skeleton;
			_damageObject.damageType = DamageType.multiple;
			_checkContactSpaceStrings = null;
			_fixAngleType = FixAngleType.None;
			_deleteAnimeType = BulletDeleteAnimeType.Valid;
			
			_triggerDamageAnimeString = "eft_impact_41.impact1";

			this.maskType = BulletMaskType.BgLessHero;
		}
		
		protected override void createNode()
		{
			base.createNode ();
			
			// The source's scaleX divided by its absolute value gives only its sign. For example,
			// -2 gives -1, so the beam faces the same way as the boss.
			this.scaleX = sourceUnit.scaleX/Mathf.Abs (sourceUnit.scaleX);
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts ();
			
			status = DishwasherSunlightBulletStatus.Prepare;
		}
		
		public override void update(float dt)
		{
			base.update (dt);
			
			// The beam is removed along with its source boss. The bone tracking below still runs
			// on this frame.
			if (sourceUnit.waitingDelete == true)
			{
				this.deleteLater = true;
			}
			
			if (_status == DishwasherSunlightBulletStatus.Prepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = DishwasherSunlightBulletStatus.Stay;
				}
			}
			else if (_status == DishwasherSunlightBulletStatus.Stay)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = DishwasherSunlightBulletStatus.Over;
				}
			}
			else if (_status == DishwasherSunlightBulletStatus.Over)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					this.deleteLater = true;
				}
			}
			
			// sourceUnit is cast to Boss, so this bullet must be created by a Boss. "bone" names
			// the bone to follow.
			var boss = (Boss)sourceUnit;
			
			string bone = DictionaryConvert.stringValue (_config, "bone");
			Vector3 vec = boss.sa.getBonePosition (baseNode, bone);
			
			setBodyPosition(vec);
		}
	}
}
