/*
 * Creates a boss projectile that waits in place, then homes in once on an enemy. It plays a
 * randomly chosen Prepare animation for that animation's length, then a random looping Stay
 * animation for "prepareTime". After that it aims at the enemy picked by getEnemyByConfig and
 * starts a line locus. Contacts are masked off during the first two phases. The Move phase has no
 * timer, so the locus and base class end the bullet.
 */
using UnityEngine;
using GamePlay;

/// <summary>
/// The phases run in order: Prepare, then Stay, then Move.
/// </summary>
public enum FrogAimBulletStatus
{
	Prepare,
	Stay,
	Move
}

namespace GamePlay
{
	public class FrogAimBullet : BossBullet
	{
		private float _currentDelay;
		private float _delay;
		
		private FrogAimBulletStatus _status;

		private bool _needSound;
		
		public FrogAimBullet ()
		{
		}
		
		
		private FrogAimBulletStatus status
		{
			get { return _status; }
			set
			{
				_status = value;
				_currentDelay = 0;

				
				if (_status == FrogAimBulletStatus.Prepare)
				{
					// The variant suffix is IntConvert.toCCRandomIndex(3) + 1, drawn separately
					// for each phase.
					var itemString = IntConvert.toCCRandomIndex (3) + 1;
					var animateString = "ammo4_" + itemString;
					var ts = sa.setAnimationForTrack (0, animateString, false, 0);
					_delay = ts.Animation.Duration;
					
					// Forbid is kept through Prepare and Stay. Only Move sets the mask to None, so
					// the bullet can hit only while flying.
					this.maskType = BulletMaskType.Forbid;
				}
				
				else if (_status == FrogAimBulletStatus.Stay)
				{
					_delay = DictionaryConvert.floatValue (_config, "prepareTime");
					
					var itemString = IntConvert.toCCRandomIndex (3) + 1;
					var animateString = "ammo5_" + itemString;
					sa.setAnimationForTrack (0, animateString, true, 0);

					this.maskType = BulletMaskType.Forbid;
				}
				
				else if (_status == FrogAimBulletStatus.Move)
				{
					if (_needSound)
					{
						soundManager.addSound ("BossCounterFrog_4");
					}
					
					sa.setAnimationForTrack (0, "ammo6", true, 0);
					
					this.maskType = BulletMaskType.None;

					// The heading is taken at the moment Move starts, from bodyCenter to the
					// target's damage center. It is written to "targetRadian", where the line
					// locus reads it.
					Unit target = getEnemyByConfig ();
					_config ["targetRadian"] = Vector3Convert.radian (bodyCenter, target.damageCenter);
					
					triggerLocus (_config, LocusType.Line);
				}
			}
		}
		
		protected override void prepareCreate()
		{
			base.prepareCreate ();
			_animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = "eft_ammo_66";
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts ();
			// The config "sound" defaults to false. When true, a sound plays at the start of Move.
			_needSound = DictionaryConvert.boolValue (_config, "sound", false);
			status = FrogAimBulletStatus.Prepare;
		}
		
		public override void update(float dt)
		{
			base.update (dt);
			
			if (_status == FrogAimBulletStatus.Prepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = FrogAimBulletStatus.Stay;
				}
			}
			else if (_status == FrogAimBulletStatus.Stay)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = FrogAimBulletStatus.Move;
				}
			}
		}
		
		
	}
}
