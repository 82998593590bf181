/*
 * Runs a boss-spawned mirror through three timed phases: a show animation, a hold for a configured
 * time, and a leave animation, after which it asks to be deleted. The status setter chooses each
 * phase's animation and its length in _delay, and resets _currentDelay. update adds dt each frame
 * and moves to the next phase once that length has passed. The mirror has configured health and
 * drops a boss score when its lives reach zero. If it is removed before its leave phase, it plays
 * a death animation and removes its node only after that animation.
 */
using System;
using _Spine = Spine;
using Spine.Unity;
using UnityEngine;


namespace GamePlay
{
	public class ToadMomMirrorBullet : BossBullet
	{
		//镜子状态
		private ToadMomMirrorBulletStatus _status;
		
		//当前延时
		private float _currentDelay;
		
		//延时
		private float _delay;
		
		public ToadMomMirrorBullet() : base()
		{
		}
		
		//状态属性
		private ToadMomMirrorBulletStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				_status = value;
				if(_status == ToadMomMirrorBulletStatus.Prepare)
				{
					//显示动画
					int index = _config.intValue("index");
					// index picks one of three animation variants; for example, index 4 gives 4 %
					// 3 + 1 = 2, so "show2" plays.
					string animeName = "show" + (index % 3 + 1);
					_Spine.TrackEntry te = sa.setAnimationForTrack(0, animeName, false);
					// The Prepare phase lasts exactly as long as the one-shot show animation.
					_delay = te.Animation.Duration;
				}
				else if(_status == ToadMomMirrorBulletStatus.Stay)
				{
					//悬浮动画
					sa.setAnimationForTrack(0, "hold", true);
					
					_delay = _config.floatValue("stayTime");
				}
				else if(_status == ToadMomMirrorBulletStatus.Leave)
				{
					//收起动画
					int index = _config.intValue("index");
					string animeName = "leave" + (index % 3 + 1);
					_Spine.TrackEntry te = sa.setAnimationForTrack(0, animeName, false);
					_delay = te.Animation.Duration;
					
					// Only the Leave phase changes the mask; Prepare and Stay keep the BgLessHero
					// mask set in prepareCreate.
					maskType = BulletMaskType.Forbid;
				}
				
				// Every transition restarts the timer, so each phase's length is measured from
				// that phase's own start.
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
			maskType = BulletMaskType.BgLessHero;
			_checkContactSpaceStrings = null;
			_deleteAnimeType = BulletDeleteAnimeType.None;
			fixAngleType = FixAngleType.Sprite;
			_damageObject.damageType = DamageType.Single;
			
			dependSource = true;
		}
		
		//创建额外的部分
		override protected void createExtraParts()
		{
			base.createExtraParts();
			
			maxLives = _config.floatValue("health");
			currentLives = maxLives;
			
			// Faces the same way as the source unit: a positive scaleX gives angle 0, otherwise
			// PI.
			fixAngle(sourceUnit.scaleX > 0? 0 : FC.PI);
			
			// Starts the lifecycle; from here on, update advances it.
			status = ToadMomMirrorBulletStatus.Prepare;
		}
		
		//循环更新
		override public void update(float dt)
		{
			base.update(dt);

			if(_status == ToadMomMirrorBulletStatus.Prepare)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					status = ToadMomMirrorBulletStatus.Stay;
				}
			}
			else if(_status == ToadMomMirrorBulletStatus.Stay)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					status = ToadMomMirrorBulletStatus.Leave;
				}
			}
			else if(_status == ToadMomMirrorBulletStatus.Leave)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					// The status is already Leave when this deletion reaches presolveDelete, so
					// the death-animation branch there is skipped.
					deleteLater = true;
				}
			}
		}
		
		override protected void presolveDelete()
		{
			base.presolveDelete();
			
			// A score drops only when health was used up, not when the mirror times out through
			// its leave phase.
			if(currentLives.isZero())
			{
				//被击毁时，掉落分数
				BattleData battleData = (BattleData)baseNode.baseData;
				BossStageScoreObject score = battleData.bossTeamData.getEnemyScore(2119, battleData.timeObj.intValue);
				
				dropOutScore(getScore(score));
			}
			
			//未进入收起阶段就被移除时，保留节点，播放完销毁动画后再移除（_needDeleteNode = false）
			if(_status < ToadMomMirrorBulletStatus.Leave)
			{
				_needDeleteNode = false;
				_Spine.TrackEntry te = sa.setAnimationForTrack(0, "death", false);
				// The node outlives the bullet by the death animation's length.
				node.runRemoveAction(te.Animation.Duration);
			}  
		}
	}
}
