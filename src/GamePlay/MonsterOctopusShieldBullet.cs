/*
 * Runs a shield through Prepare, Stay, WillDisappear, Disappear and Over, and deletes it after
 * Over. Each state's length is set when the status changes: an animation length, stayTime minus 2,
 * a fixed 2 seconds, or another animation length. update moves the shield onto the hero first,
 * then advances one timer for the current state. A second state machine, started by hurtWithObj,
 * plays petskills2 once after a hit and then goes back to the looped idle. Health comes from
 * config, and this class creates no fixture.
 */
using UnityEngine;
using Spine;

namespace GamePlay
{
    /// <summary>
    /// Shield that follows the hero of its source monster for the configured stay time, with a two
    /// second warning before it disappears.
    /// </summary>
    public class MonsterOctopusShieldBullet : MonsterBullet
    {
		/// <summary>
		/// Time spent in the current main state; every status change resets it to 0.
		/// </summary>
		private float _currentDelay;
		
		private float _delay;
		
		/// <summary>
		/// A separate hurt timer, so a hit does not disturb the countdown of the main state.
		/// </summary>
		private float _currentHurtDelay;
		
		private float _hurtDelay;
        
		private MonsterOctopusShieldBulletStatus _status;
		
		private MonsterOctopusShieldBulletHurtStatus _hurtStatus;
		
		public MonsterOctopusShieldBullet()
		{
		}
		
		private MonsterOctopusShieldBulletStatus status
		{
			get
			{
				return _status;
			}
			
			set
			{
				// Setting the same state again returns early, so the animation is not restarted.
				if(_status == value)
				{
					return;
				}
				
				_status = value;
				
				_currentDelay = 0;
				
				if(_status == MonsterOctopusShieldBulletStatus.Prepare)
				{
					// The value returned by setAnimation becomes the length of Prepare.
					_delay = sa.setAnimation("petskills1", false);
				}
				else if(_status == MonsterOctopusShieldBulletStatus.Stay)
				{
					// The last 2 seconds of stayTime go to WillDisappear, clamped at 0. Example:
					// stayTime 10 gives 8 seconds of Stay.
					_delay = Mathf.Max(0, DictionaryConvert.floatValue(_config, "stayTime") - 2);
					
					hurtStatus = MonsterOctopusShieldBulletHurtStatus.Stay;
				}
				else if(_status == MonsterOctopusShieldBulletStatus.WillDisappear)
				{
					// The length of petskills4 is not used; the fixed 2 seconds matches the 2
					// taken from stayTime. With stayTime 1, Stay lasts 0 seconds and the two
					// states together last 2.
					sa.setAnimation("petskills4", false);
					
					_delay = 2;
				}
				else if(_status == MonsterOctopusShieldBulletStatus.Disappear)
				{
					_delay = sa.setAnimation("petskills3", false);
				}
				else if(_status == MonsterOctopusShieldBulletStatus.Over)
				{
					// Over only flags deletion; update still runs and keeps the shield on the
					// hero.
					deleteLater = true;
				}
			}
		}
		
		private MonsterOctopusShieldBulletHurtStatus hurtStatus
        {
			get
			{
				return _hurtStatus;
			}
			
			set
			{
				if(_hurtStatus == value)
				{
					return;
				}
				
				_hurtStatus = value;
				
				_currentHurtDelay = 0;
				
				if(_hurtStatus == MonsterOctopusShieldBulletHurtStatus.Stay)
				{
					sa.setAnimation("petskills2", true);
				}
				else if(_hurtStatus == MonsterOctopusShieldBulletHurtStatus.Hurt)
				{
					// The setter returns early on an equal value, so a second hit while Hurt does
					// not restart this one-shot animation.
					_hurtDelay = sa.setAnimation("petskills2", false);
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

            _deleteAnimeType = BulletDeleteAnimeType.None;
            _damageObject.damageType = DamageType.Single;
			
            _triggerDamageAnimeString = "eft_impact_83.impact1";
			
			// Health is read from config "health" into _currentLives.
			_currentLives = DictionaryConvert.floatValue(_config, "health");
            maskType = BulletMaskType.DisableAllBulletMask;

            dependSource = true;
		}
		
		/// <summary>
		/// Empty override, so no fixture is created.
		/// </summary>
		protected override void createFixture()
		{
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts();

            _checkContactSpaceStrings = null;
			
			status = MonsterOctopusShieldBulletStatus.Prepare;
		}
		
		protected override void createNode()
		{
			base.createNode();
			
			float fRadiusMeter = DictionaryConvert.floatValue(_config, "radius");
			
			// Art scale uses 5 as its unit radius. Example: radius 10 gives scale 2.
			node.scale = fRadiusMeter / (5);
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			
			// Assumes the source is a Monster with a hero; every frame the shield is recentred on
			// that hero's damage centre.
			Monster fMonster = (Monster)this.sourceUnit;
			
			Hero fHero = fMonster.hero;
			
			Vector3 fPosition = fHero.damageCenter;
			
			setBodyPosition(fPosition);
			
			if(_status == MonsterOctopusShieldBulletStatus.Prepare)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					status = MonsterOctopusShieldBulletStatus.Stay;
				}
			}
			else if(_status == MonsterOctopusShieldBulletStatus.Stay)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					status = MonsterOctopusShieldBulletStatus.WillDisappear;
				}
			}
			else if(_status == MonsterOctopusShieldBulletStatus.WillDisappear)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					status = MonsterOctopusShieldBulletStatus.Disappear;
				}
			}
			else if(_status == MonsterOctopusShieldBulletStatus.Disappear)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					status = MonsterOctopusShieldBulletStatus.Over;
				}
			}
			
			// This timer advances in every main state; when it ends, hurtStatus returns to Stay
			// and the looped petskills2 is set.
			if(_hurtStatus == MonsterOctopusShieldBulletHurtStatus.Hurt)
			{
				_currentHurtDelay += dt;
				
				if(_currentHurtDelay >= _hurtDelay)
				{
					hurtStatus = MonsterOctopusShieldBulletHurtStatus.Stay;
				}
			}
		}
		
		public override bool hurtWithObj(HurtObj obj)
		{
			bool fResult = base.hurtWithObj(obj);
			
			// The base handles every hit, but the hurt animation starts only during Stay and only
			// before deletion is flagged.
			if (fResult && !deleteLater && status == MonsterOctopusShieldBulletStatus.Stay)
			{
				hurtStatus = MonsterOctopusShieldBulletHurtStatus.Hurt;
			}
			
			return fResult;
		}
	}
}
