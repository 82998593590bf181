/*
 * Explosion spawned by MonsterMarmotBullet.triggerBomb: it plays "boom1" once, deals single-hit
 * damage and deletes itself when the animation ends. createNode scales the node from the
 * configured radius, createExtraParts starts the animation, and update counts time until it
 * switches to Over.
 */
using UnityEngine;
using Spine;

namespace GamePlay
{
    public class MonsterMarmotBombBullet : MonsterBullet
    {	
		private float _currentDelay;
		
		private float _delay;
		
		private MonsterMarmotBombBulletStatus _status;
		
		public MonsterMarmotBombBullet()
		{
		}

        private MonsterMarmotBombBulletStatus status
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
				
				if(_status == MonsterMarmotBombBulletStatus.Animate)
				{
					TrackEntry fTrackEntry = sa.setAnimationForTrack(0, "boom1", false);
					
					_delay = fTrackEntry.Animation.Duration;
				}
				else if(_status == MonsterMarmotBombBulletStatus.Over)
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
		
		protected override void createNode()
		{
			base.createNode();
			
			float fRadiusMeter = DictionaryConvert.floatValue(_config, "radius");
			
			// Scale is linear in the radius: radius 7 gives scale 2, and radius 3.5 gives 1.
			node.scale = fRadiusMeter / (3.5f);
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts();

            _damageObject.damageType = DamageType.Single;
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _checkContactSpaceStrings = null;

			status = MonsterMarmotBombBulletStatus.Animate;
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			
			// _delay is the length of "boom1", set when Animate begins.
			if(_status == MonsterMarmotBombBulletStatus.Animate)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					status = MonsterMarmotBombBulletStatus.Over;
				}
			}
		}
	}
}
