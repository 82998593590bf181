/*
 * Breath attack built from two timed state machines: the main bullet animation and a separate
 * gunfire effect skeleton. The main status moves Prepare → Attack → AttackOver → Over. Prepare
 * starts the effect, AttackOver tells the effect to finish, and Over deletes the bullet. update
 * first keeps the bullet on the source monster's "shoot" bone until AttackOver, then advances the
 * main timer, then the effect timer. Damage repeats at the config's "damageDelay" interval, 1 if
 * it is absent.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

namespace GamePlay
{
    public class MonsterLavaDragonBullet : MonsterBullet
    {
		private float _currentDelay;
		
		private float _delay;
		
		private float _damageDelay;
		
		private float _length;
        
		private float _angle;
		
		private float _currentEffectDelay;
		
		private float _effectDelay;
		
		private SkeletonAnimation _effectSa;
		
		private MonsterLavaDragonBulletStatus _status;
		
		private MonsterLavaDragonBulletEffectStatus _effectStatus;
		
		public MonsterLavaDragonBullet()
		{
		}

        private MonsterLavaDragonBulletStatus status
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
				
				// Each phase has its own length in _delay, so the elapsed time restarts on every
				// change.
				_currentDelay = 0;
				
				if(_status == MonsterLavaDragonBulletStatus.Prepare)
				{
					TrackEntry fTrackEntry = sa.setAnimationForTrack(0, "petskills1", false);
					
					_delay = fTrackEntry.Animation.Duration;
					
					effectStatus = MonsterLavaDragonBulletEffectStatus.Prepare;
				}
				else if(_status == MonsterLavaDragonBulletStatus.Attack)
				{
					sa.setAnimationForTrack(0, "petskills2", true);
                    // The looping attack phase lasts the "effectTime" value inside the config's
                    // "stop" dictionary, not an animation length.
                    _delay = DictionaryConvert.floatValue(DictionaryConvert.dictionaryValue(_config, "stop"), "effectTime");
				}
				else if(_status == MonsterLavaDragonBulletStatus.AttackOver)
				{
					TrackEntry fTrackEntry = sa.setAnimationForTrack(0, "petskills3", false);
					
					_delay = fTrackEntry.Animation.Duration;
					
					effectStatus = MonsterLavaDragonBulletEffectStatus.AttackOver;
				}
				else if(_status == MonsterLavaDragonBulletStatus.Over)
				{
					deleteLater = true;
				}
			}
		}
		
		private MonsterLavaDragonBulletEffectStatus effectStatus
        {
			get
			{
				return _effectStatus;
			}
			
			set
			{
				if(_effectStatus == value)
				{
					return;
				}
				
				_effectStatus = value;
				
				// Restarts the effect timer separately from the main _currentDelay.
				_currentEffectDelay = 0;
				
				if(_effectStatus == MonsterLavaDragonBulletEffectStatus.Prepare)
				{
					_effectSa = cacheMgr.getSkeletonAnimationForKey("eft_gunfire_15");
					
					// Added to this bullet's node at the same z order and position as the main
					// skeleton, so the two line up.
					node.addChild(_effectSa, sa.zOrder);
					
					_effectSa.position = this.sa.position;
					
					TrackEntry fTrackEntry = _effectSa.setAnimationForTrack(0, "gunfire1", false);
					
					_effectDelay = fTrackEntry.Animation.Duration;
				}
				else if(_effectStatus == MonsterLavaDragonBulletEffectStatus.Attack)
				{
					// Attack has no timer; the effect keeps looping until the main status reaches
					// AttackOver and switches it.
					_effectSa.setAnimationForTrack(0, "gunfire2", true);
				}
				else if(_effectStatus == MonsterLavaDragonBulletEffectStatus.AttackOver)
				{
					TrackEntry fTrackEntry = _effectSa.setAnimationForTrack(0, "gunfire3", false);
					
					_effectDelay = fTrackEntry.Animation.Duration;
				}
				else if(_effectStatus == MonsterLavaDragonBulletEffectStatus.Over)
				{
					// Detaches the cached effect skeleton once its closing animation has run.
					INodeChild.removeFromParent(ref _effectSa);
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

            canResistEnemyBullet = true;

            maskType = BulletMaskType.None;

            _damageDelay = DictionaryConvert.floatValue(_config, "damageDelay", 1);
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts();

            _damageObject.damageType = DamageType.multiple;
            _damageObject.damageFrequency = _damageDelay;
            _checkContactSpaceStrings = null;
            _deleteAnimeType = BulletDeleteAnimeType.None;

            _triggerDamageAnimeString = "eft_impact_16.impact2";

			status = MonsterLavaDragonBulletStatus.Prepare;
		}
		
		public override void update(float dt)
		{
			base.update(dt);

            // Stops once deletion is pending, so later phases and timers no longer advance.
            if(deleteLater)
            {
                return;
            }
			
			// The comparison treats enum order as phase order, so the bullet follows the bone only
			// in the phases declared before AttackOver and stays still while it fades.
			if(_status < MonsterLavaDragonBulletStatus.AttackOver)
			{
				// Assumes the source unit is a Monster; if it has no skeleton, the bullet keeps
				// its last position.
				Monster fMonster = (Monster)sourceUnit;
				
				if(fMonster.sa != null)
				{
					Vector3 fPosition = fMonster.sa.getBonePosition(baseNode, "shoot");
					
					Vector3 fBodyPosition = fPosition;
					
					setBodyPosition(fBodyPosition);
				}
			}
			
			if(_status == MonsterLavaDragonBulletStatus.Prepare)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					status = MonsterLavaDragonBulletStatus.Attack;
				}
			}
			else if(_status == MonsterLavaDragonBulletStatus.Attack)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					status = MonsterLavaDragonBulletStatus.AttackOver;
				}
			}
			else if(_status == MonsterLavaDragonBulletStatus.AttackOver)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					status = MonsterLavaDragonBulletStatus.Over;
				}
			}
			
			// Only Prepare and AttackOver are timed here; the main state machine drives the effect
			// out of Attack.
			if(_effectStatus == MonsterLavaDragonBulletEffectStatus.Prepare)
			{
				_currentEffectDelay += dt;
				
				if(_currentEffectDelay >= _effectDelay)
				{
					effectStatus = MonsterLavaDragonBulletEffectStatus.Attack;
				}
			}
			else if(_effectStatus == MonsterLavaDragonBulletEffectStatus.AttackOver)
			{
				_currentEffectDelay += dt;
				
				if(_currentEffectDelay >= _effectDelay)
				{
					effectStatus = MonsterLavaDragonBulletEffectStatus.Over;
				}
			}
		}
	}
}
