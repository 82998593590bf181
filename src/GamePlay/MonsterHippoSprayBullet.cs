/*
 * Plays a configured Spine animation as a damaging spray and deletes itself when that animation
 * ends. createExtraParts sets single-hit damage, picks an impact effect and sets a multistage
 * number whose stage comes from the source unit, then enters Attack. update adds frame time during
 * Attack and switches to Over, which marks the bullet for deletion.
 */
using UnityEngine;
using Spine;

namespace GamePlay
{
    public class MonsterHippoSprayBullet : MonsterBullet
    {		
		private float _currentDelay;
		
		private float _delay;
		
		private MonsterHippoSprayBulletStatus _status;
		
		public MonsterHippoSprayBullet()
		{
		}
		
		private MonsterHippoSprayBulletStatus status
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
				
				// Each real state change restarts the timer that update compares against _delay.
				_currentDelay = 0;
				
				if(_status == MonsterHippoSprayBulletStatus.Attack)
				{
					TrackEntry fTrackEntry = sa.setAnimationForTrack(0, ObjectConvert.toString(_config["track"]), DictionaryConvert.boolValue(_config, "loop"));
					
					// Without a track entry, _delay keeps its earlier value (0 at start), so the
					// next update ends the attack at once.
					if(fTrackEntry != null)
					{
						_delay = fTrackEntry.Animation.Duration;
					}
				}
				else if(_status == MonsterHippoSprayBulletStatus.Over)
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
		
		protected override void createExtraParts()
		{
			base.createExtraParts();

            _damageObject.damageType = DamageType.Single;
            _checkContactSpaceStrings = null;
            _deleteAnimeType = BulletDeleteAnimeType.None;

            // Picks one of two impact animations by the sign of a random value.
            _triggerDamageAnimeString = FloatConvert.toWDRandomMINUS11(1) > 0 ? "eft_impact_48.impact1" : "eft_impact_48.impact2";

            _numberObject.numberType = NumberType.Multistage;
            // Reads the stage that MonsterHippoSuckBullet stores under this key on the same source
            // unit when its suction ends.
            _numberObject.numberIndex = sourceUnit.getIntFromOtherInfo(MonsterHippoSuckBullet.MonsterHippoSuckCountIndex);

			status = MonsterHippoSprayBulletStatus.Attack;
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			
			if(_status == MonsterHippoSprayBulletStatus.Attack)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					status = MonsterHippoSprayBulletStatus.Over;
				}
			}
		}
	}
}
