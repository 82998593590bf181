/*
 * Shield with health that grows in, stays for a set time, reacts to hits and then fades. status
 * runs Prepare → Stay → Disappear → Over, each timed by _delay, and Over deletes it. A second
 * state, hurtStatus, plays a one-shot hit animation during Stay before returning to the loop.
 * Successful hits trigger that reaction, and hurtOver cuts Stay short. The shield creates no
 * fixture of its own.
 */
using UnityEngine;
using Spine;

namespace GamePlay
{
    public class MonsterMudShieldBullet : MonsterBullet
    {
		private float _currentDelay;
		
		private float _delay;
		
		private float _currentHurtDelay;
		
		private float _hurtDelay;
        
		private MonsterMudShieldBulletStatus _status;
		
		private MonsterMudShieldBulletHurtStatus _hurtStatus;
		
		public MonsterMudShieldBullet()
		{
		}
		
		private MonsterMudShieldBulletStatus status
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
				
				_currentDelay = 0;
				
				if(_status == MonsterMudShieldBulletStatus.Prepare)
				{
					// setAnimation returns the phase length, used as the delay until Stay.
					_delay = sa.setAnimation("petskills1", false);
				}
				else if(_status == MonsterMudShieldBulletStatus.Stay)
				{
					// Stay lasts the configured "stayTime" and starts the idle loop through
					// hurtStatus.
					_delay = DictionaryConvert.floatValue(_config, "stayTime");
					
					hurtStatus = MonsterMudShieldBulletHurtStatus.Stay;
				}
				else if(_status == MonsterMudShieldBulletStatus.Disappear)
				{
					_delay = sa.setAnimation("petskills3", false);
				}
				else if(_status == MonsterMudShieldBulletStatus.Over)
				{
					deleteLater = true;
				}
			}
		}
		
		private MonsterMudShieldBulletHurtStatus hurtStatus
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
				
				if(_hurtStatus == MonsterMudShieldBulletHurtStatus.Stay)
				{
					// Same animation as Hurt but looping; going back from Hurt restarts the loop.
					sa.setAnimation("petskills2", true);
				}
				else if(_hurtStatus == MonsterMudShieldBulletHurtStatus.Hurt)
				{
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
			
			// Starting health comes from the config's "health" value.
			_currentLives = DictionaryConvert.floatValue(_config, "health");
            maskType = BulletMaskType.DisableAllBulletMask;

            dependSource = true;
		}
		
		/// <summary>
		/// Empty on purpose to skip the base fixture, so the shield creates no collision shape of
		/// its own here.
		/// </summary>
		protected override void createFixture()
		{
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts();

            _checkContactSpaceStrings = null;
			
			status = MonsterMudShieldBulletStatus.Prepare;
		}
		
		public override void update(float dt)
		{
			base.update(dt);

            if(deleteLater)
            {
                return;
            }
			
			if(_status == MonsterMudShieldBulletStatus.Prepare)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					status = MonsterMudShieldBulletStatus.Stay;
				}
			}
			else if(_status == MonsterMudShieldBulletStatus.Stay)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					status = MonsterMudShieldBulletStatus.Disappear;
				}
			}
			else if(_status == MonsterMudShieldBulletStatus.Disappear)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					status = MonsterMudShieldBulletStatus.Over;
				}
			}
			
			// The hit animation's timer runs only during Stay; after Stay ends it stops and the
			// phase animation takes over.
			if(_hurtStatus == MonsterMudShieldBulletHurtStatus.Hurt && _status == MonsterMudShieldBulletStatus.Stay)
			{
				_currentHurtDelay += dt;
				
				if(_currentHurtDelay >= _hurtDelay)
				{
					hurtStatus = MonsterMudShieldBulletHurtStatus.Stay;
				}
			}
		}
		
		public override bool hurtWithObj(HurtObj obj)
		{
			bool fResult = base.hurtWithObj(obj);
			
			// A hit reacts only if it succeeded, the shield is not being deleted and it is still
			// in Stay.
			if (fResult && !deleteLater && status == MonsterMudShieldBulletStatus.Stay)
			{
				hurtStatus = MonsterMudShieldBulletHurtStatus.Hurt;
			}
			
			return fResult;
		}
		
		public override void hurtOver()
		{
			// Outside Stay this does nothing, so a shield that is still growing or already fading
			// keeps its current timing.
			if(status == MonsterMudShieldBulletStatus.Stay)
			{
				status = MonsterMudShieldBulletStatus.Disappear;
			}
		}
	}
}
