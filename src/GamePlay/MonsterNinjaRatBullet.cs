/*
 * Ninja rat projectile that winds up, rises to a set height and then flies in a straight line.
 * status moves Prepare → Move → Shoot. Prepare plays the intro animations and waits for an overlay
 * effect to finish. Move travels at a fixed speed to the target height, with the time worked out
 * from the distance. Shoot starts the line locus and loops "ammo5" without a timer, so ending the
 * bullet is left to the base class.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

namespace GamePlay
{
    public class MonsterNinjaRatBullet : MonsterBullet
    {
		private float _currentDelay;
		
		private float _delay;
		
		private MonsterNinjaRatBulletStatus _status;
		
		public MonsterNinjaRatBullet()
		{
		}

        private MonsterNinjaRatBulletStatus status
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
				
				_currentDelay = 0;
				
				_status = value;
				
				if(_status == MonsterNinjaRatBulletStatus.Prepare)
				{
					TrackEntry fTrackEntry = sa.setAnimationForTrack(0, "ammo1", false);
					// Queues the looping "ammo2" to start once "ammo1" finishes.
					sa.state.AddAnimation(0, "ammo2", true, fTrackEntry.Animation.Duration);
					
					SkeletonAnimation bSkeletonAnimation = cacheMgr.getSkeletonAnimationForKey("eft_ammo_142");
					sa.addChild(bSkeletonAnimation, 1);
					
					// The overlay effect's "ammo6" run sets how long Prepare lasts, using the
					// value runRemoveActionByAnimation returns.
					_delay = bSkeletonAnimation.runRemoveActionByAnimation("ammo6");
				}
				else if(_status == MonsterNinjaRatBulletStatus.Move)
				{
					float fVelocity = 15;
					
					BattleData fBattleData = (BattleData)baseNode.baseData;
					
					// Keeps x and places y at "hOffset" times the battle space height: hOffset 0.5
					// with height 20 gives y 10.
					Vector3 fDestPosition = new Vector3(bodyCenter.x,  DictionaryConvert.floatValue(_config, "hOffset") * fBattleData.spaceBox.height);
					
					updateLinearVelocity(fVelocity, fDestPosition);
					
					// Travel time is the converted distance divided by the speed: a converted
					// distance of 30 at speed 15 gives 2 seconds.
					_delay = (Vector3.Distance(bodyCenter, fDestPosition)).toDP() / fVelocity;
				}
				else if(_status == MonsterNinjaRatBulletStatus.Shoot)
				{
					triggerLocus(_config, LocusType.Line);
					
					sa.setAnimationForTrack(0, "ammo5", true);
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

            _animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = "eft_ammo_142";
			
            _triggerDamageAnimeString = "eft_impact_74.impact1";

            // Uses the shared left/right contact-space check list, unlike the other bullets here,
            // which set it to null.
            _checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceLRStrings;
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts();

            _damageObject.damageType = DamageType.Single;
			
			status = MonsterNinjaRatBulletStatus.Prepare;
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			
			if(_status == MonsterNinjaRatBulletStatus.Prepare)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					status = MonsterNinjaRatBulletStatus.Move;
				}
			}
			else if(_status == MonsterNinjaRatBulletStatus.Move)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					status = MonsterNinjaRatBulletStatus.Shoot;
				}
			}
		}
	}
}
