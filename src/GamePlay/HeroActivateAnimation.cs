/*
 * Runs the hero's entrance as a state machine that moves from Prepare to Animate to Over.
 * startWithUnit places the hero just outside the battle space, on the side nearer its start point,
 * and faces it inward. It also raises the hero's static, contact and invincible counters, turns
 * off limitInSpace and narrows the skill box options. The status setter does each phase's entry
 * work and resets the shared _currentDelay. update moves Prepare on after _prepareTime and Animate
 * on after _animateTime. isDone turns true once Over is reached, and stop lowers each counter
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;

namespace GamePlay
{
	/// <summary>
	/// 英雄登场动画.
	/// </summary>
	public class HeroActivateAnimation : SkillInterval
	{
		/// <summary>
		/// The hero show down1 animate.
		/// </summary>
		public static string HeroShowDown1Animate = "ShowDown1";
		/// <summary>
		/// The hero show down2 animate.
		/// </summary>
		public static string HeroShowDown2Animate = "ShowDown2";
		/// <summary>
		/// The hero show down3 animate.
		/// </summary>
		public static string HeroShowDown3Animate = "ShowDown3";
		/// <summary>
		/// The hero show down4 animate.
		/// </summary>
		public static string HeroShowDown4Animate = "ShowDown4";

		private float _prepareTime;
		
		private float _animateTime;
		
		private float _currentDelay;
		
		private Vector3 _targetVec;
		
		private bool _normalOver;

		private HeroActivateStatus _status;

		/// <summary>
		/// Assigning the current value does nothing; a real change restarts _currentDelay so each
		/// phase is timed from zero.
		/// </summary>
		private HeroActivateStatus status{
			get{
				return _status;
			}
			set{
				if(_status != value)
				{
					_status = value;
					_currentDelay = 0;
					Hero hero = (Hero)unit;
					if(_status == HeroActivateStatus.Prepare)
					{
						_prepareTime = 0;
						BattleData data = (BattleData)hero.baseNode.baseData;
						// Only the team's first hero gets the dash intro, and its track length
						// becomes _prepareTime. Other heroes keep _prepareTime at 0, so the first
						// update moves them to Animate.
						if(data.heroTeamData.isFirstHero)
						{
							Vector3 pos = data.startPoint;
							INode node = unit.baseNode.getChild(ShowTag.BattleSpaceForegroundNode, false);
							SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey(hero.spineKey);
							node.addChild(sa, Floor.TenthFloor);
							sa.position = pos;
							TrackEntry track = sa.setAnimationForTrack(0, "dash_showdown1", false);
							// Without the dash track, the copy is removed at once and _prepareTime
							// stays 0.
							if(track != null)
							{
								_prepareTime = track.Animation.Duration;
								sa.runRemoveAction(_prepareTime);
							}else
							{
								sa.removeFromParent();
							}
							
							SkeletonAnimation sa1 = cacheMgr.getSkeletonAnimationForKey("eft_ui_16");
							node.addChild(sa1, sa.zOrder-1);
							sa1.position = pos;
							sa1.runRemoveActionByAnimation("ui1down" + (int)hero.heroId);
							
							SkeletonAnimation sa2 = cacheMgr.getSkeletonAnimationForKey("eft_ui_16");
							node.addChild(sa2, sa.zOrder + 1);
							sa2.position = pos;
							sa2.runRemoveActionByAnimation("ui1up");
						}
					}else if(_status == HeroActivateStatus.Animate)
					{
						// Stops any motion and snaps the hero onto the start point before the
						// show-down track plays.
						hero.removeLinearVelocity();
						hero.setBodyPosition(_targetVec);
						BattleData data = (BattleData)hero.baseNode.baseData;
						if(data.heroTeamData.isFirstHero)
						{
							_animateTime = hero.setTrack(HeroShowDown4Animate);
						}else
						{
							_animateTime = hero.setTrack (HeroShowDown3Animate);
						}
						// A zero-length track goes straight to Over through a nested assignment,
						// which runs the Over branch before the UI callback below is still
						// scheduled.
						if(_animateTime.isZero())
						{
							status = HeroActivateStatus.Over;
						}
						
						// The UI entrance animation starts a third of a second into Animate, timed
						// on the hero's node.
						hero.node.runCallbackByDuration(0.33333334f, ()=>{
							runUIAnimation();
						});
					}else if(_status == HeroActivateStatus.Over)
					{
						hero.removeLinearVelocity();
						hero.setBodyPosition(_targetVec);
						_normalOver = true;
						BattleData data = (BattleData)hero.baseNode.baseData;
						// Only heroes after the first clear the screen, using a copy of the clean
						// settings from the hero's source data.
						if(!data.heroTeamData.isFirstHero)
						{
							cleanScreen();
						}
					}
				}
			}
		}
		
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_normalOver = false;
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			status = HeroActivateStatus.Prepare;
			Hero hero = (Hero)this.unit;
			hero.status = HeroStatus.HeroActivateBegin;
			hero.staticCount ++;
			hero.presolveContactCSLCount ++;
			hero.presolveContactCSRCount ++;
			hero.limitInSpace = false;
			BattleUI battleUI = this.battleUI;
			battleUI.skillBox.hero = hero;
			// Attack, hero skill and items are disabled during the entrance, and stop enables them
			// again.
			battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.All ^ (SkillBoxOption.Open | SkillBoxOption.None));
			hero.invincibleCount ++;
			BattleData data = (BattleData)unit.baseNode.baseData;
			Rect box = data.spaceBox;
			Vector3 pos = data.startPoint;
			_targetVec = pos;
			Vector3 start = Vector3.zero;
			Vector2 size = hero.collisionSize;
			// Example: box x 0, width 10, start x 7 is past the midpoint 5, so the hero starts at
			// 10 + half its width + 1.5 (through toMP) and faces left.
			if(pos.x > box.x+box.width/2)
			{
				start = new Vector3(box.x + box.width + size.x / 2 + 1.5f.toMP(), pos.y);
				hero.setBodyDirect(HeroDirect.Left);
			}else
			{
				start = new Vector3(box.x - size.x / 2 - 1.5f.toMP(), pos.y);
				hero.setBodyDirect(HeroDirect.Right);
			}
			hero.setBodyPosition(start);
		}
		
		public override void stop()
		{
			Hero hero = (Hero)this.unit;
			hero.status = HeroStatus.None;
			hero.addFixNextFunc("triggerFlyFloat", null);
			// Each decrement pairs with an increment in startWithUnit, so the counters return to
			// their earlier values only when start and stop each run once.
			hero.staticCount --;
			hero.presolveContactCSLCount --;
			hero.presolveContactCSRCount --;
			hero.limitInSpace = true;
			BattleUI battleUI = this.battleUI;
			battleUI.skillBox.hero = hero;
			battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.All ^ (SkillBoxOption.None | SkillBoxOption.None));
			hero.invincibleCount --;
			base.stop();
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			// Both timed phases share _currentDelay; Over has no timer and only makes isDone
			// report true.
			if(status == HeroActivateStatus.Prepare)
			{
				_currentDelay += dt;
				if(_currentDelay >= _prepareTime)
				{
					status = HeroActivateStatus.Animate;
				}
			}else if(status == HeroActivateStatus.Animate)
			{
				_currentDelay += dt;
				if(_currentDelay >= _animateTime)
				{
					status = HeroActivateStatus.Over;
				}
			}
		}
		
		public override bool isDone ()
		{
			return _normalOver;
		}
		
		private void cleanScreen()
		{
			Hero hero = (Hero)this.unit;
			hero.cleanScreen(hero.data.sourceData["clean"].toDictionary().copy());
		}

		private void runUIAnimation()
		{
			BattleUI battleUI = this.battleUI;
			battleUI.heroStartAnimation();
		}
	}
}
