/*
 * Makes a mirror shot that waits a configured prepareTime where it spawned, with a looping "ammo1"
 * animation. It then jumps to a configured room location and flies in a straight line. When type
 * is "aim", it keeps the location's y but takes the current enemy's damage-centre x. Its direction
 * and the contact strings it checks both depend on whether that point is above the battle space
 * centre.
 */
using System;
using _Spine = Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
	public class ToadMomMirrorShotBullet : BossBullet
	{
		//镜子枪状态
		private ToadMomMirrorShotBulletStatus _status;
		
		//当前延时
		private float _currentDelay;
		
		//延时
		private float _delay;
		
		public ToadMomMirrorShotBullet() : base()
		{
		}
		
		//状态属性
		private ToadMomMirrorShotBulletStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				_status = value;
				if(_status == ToadMomMirrorShotBulletStatus.Stay)
				{
					_delay = _config.floatValue("prepareTime");
				}
				else if(_status == ToadMomMirrorShotBulletStatus.Move)
				{
					string type = _config.stringValue("type");
					Vector3 pos = getRoomLocationVec(_config.dictionaryValue("location"));
					
					if(type == "aim")
					{
						pos = new Vector3(getCurrentEnemy().damageCenter.x, pos.y);
					}
					
					setBodyPosition(pos);
					
					var battleData = (BattleData)baseNode.baseData;
					// Above the space centre the start radian is 3π/2; at or below the centre it
					// is π/2. It is written into _config because triggerLocus reads it from there.
					float startRadian = pos.y > battleData.spaceCenter.y? FC.PI_2 * 3 : FC.PI_2;
					_config["targetRadian"] = startRadian;
					
					triggerLocus(_config, LocusType.Line);
					
					// Contact checking is off from prepareCreate until now. It uses the B strings
					// for a shot starting above the centre and the T strings otherwise.
					_checkContactSpaceStrings = pos.y > battleData.spaceCenter.y? DataUtils.bulletCheckContactSpaceBStrings : DataUtils.bulletCheckContactSpaceTStrings;
				}
				
				_currentDelay = 0;
			}
		}
		
		//预处理创建
		override protected void prepareCreate()
		{
			base.prepareCreate();
			
			//创建属性赋值
			_animeSkeletonName = "Boss2119";
			_animeType = UnitAnimeType.Skeleton;
			_checkContactSpaceStrings = null;
		}
		
		override protected void createNode()
		{
			base.createNode();
			//动画持续
			sa.setAnimationForTrack(0, "ammo1", true);
		}
		
		//创建额外的部分
		override protected void createExtraParts()
		{
			base.createExtraParts();
			
			status = ToadMomMirrorShotBulletStatus.Stay;
		}
		
		//循环更新
		public override void update(float dt)
		{
			base.update(dt);
			
			if(_status == ToadMomMirrorShotBulletStatus.Stay)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					// Move is the final state; after this, update only runs the base update.
					status = ToadMomMirrorShotBulletStatus.Move;
				}
			}
		}
	}
}
