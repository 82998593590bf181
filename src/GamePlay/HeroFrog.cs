/*
 * Swaps the hero to the EventFrog spine for a configured duration, using a state machine that runs
 * Prepare, Change, Animate, AnimateOver, then Over. The status setter runs each phase's entry work
 * and resets _currentDelay. update leaves Prepare on the next frame and advances each timed phase
 * once _currentDelay reaches _delay. startWithUnit narrows the skill box, hides the electric stay
 * display, limits the hero's movement and listens for the hero death notice. stop reverses each of
 * these.
 */
using System.Collections.Generic;

using UnityEngine;

using Spine.Unity;

using QuavoLin;

namespace GamePlay
{
	/// <summary>
	/// 青蛙
	/// </summary>
	public class HeroFrog : HeroGroupSkill
	{
		private static string HeroTrackAppearShow = "AppearShow";
		
		private static string HeroTrackDisappearShow = "DisappearShow";
		
		private float _effectTime;
		
		private float _currentDelay;
		
		private float _delay;

		private HeroFrogStatus _status;

		private HeroFrogStatus status
		{
			get{
				return _status;
			}
			set{
				if(_status != value)
				{
					_status = value;
					_currentDelay = 0;
					Hero hero = (Hero)unit;
					if(_status == HeroFrogStatus.Prepare)
					{
						hero.stopInitiativeSkill();
						hero.removeHeroDisplay();
					}else if(_status == HeroFrogStatus.Change)
					{
						hero.changeSpine("EventFrog");
						// Change lasts exactly as long as the appear track.
						_delay = hero.setTrack(HeroTrackAppearShow);
					}else if(_status == HeroFrogStatus.Animate)
					{
						hero.setTrack(HeroTrack.FlyFloat, true, false);
						_delay = _effectTime;
					}else if(_status == HeroFrogStatus.AnimateOver)
					{
						_delay = hero.setTrack(HeroTrackDisappearShow);
					}else if(_status == HeroFrogStatus.Over)
					{
						// Only a natural finish adds the hero display back; stop and heroDieBegin
						// set _normalOver first, so they skip it.
						if(!_normalOver)
						{
							hero.addHeroDisplay();
						}
						hero.changeSpine(null);
						hero.setTrack(HeroTrack.FlyFloat, true, false);
						_normalOver = true;
					}
				}
			}
		}

		#region implemented abstract members of HeroGroupSkill
		
		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);
			_effectTime = parameters.floatValue("duration", 0);
		}
		
		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);
			skillBox.updateSkillBoxOption(SkillBoxOption.All ^ (SkillBoxOption.DisableItem | SkillBoxOption.Open | SkillBoxOption.None));
			noticeCenter.Post(ElectricStayDisplay.ElectricStayDisplayNotification,new Dictionary<string, object>(){{"show",false}});
			noticeCenter.Register(HeroDie.HeroDieBeginNotification, this, (msg)=>{
				heroDieBegin(msg);
			});

			Hero hero = (Hero)this.unit;
			hero.status = HeroStatus.LimitMove;

			status = HeroFrogStatus.Prepare;
		}

		public override void update (float dt)
		{
			base.update (dt);
			if(status == HeroFrogStatus.Prepare)
			{
				status = HeroFrogStatus.Change;
			}else if(status == HeroFrogStatus.Change)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					status = HeroFrogStatus.Animate;
				}
			}else if(status == HeroFrogStatus.Animate)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					status = HeroFrogStatus.AnimateOver;
				}
			}else if(status == HeroFrogStatus.AnimateOver)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					status = HeroFrogStatus.Over;
				}
			}
		}

		public override void stop ()
		{
			Hero hero = (Hero)this.unit;
			hero.status = HeroStatus.None;
			_normalOver = true;
			// If status is already Over, the setter ignores this assignment and its cleanup does
			// not run again.
			status = HeroFrogStatus.Over;
			skillBox.updateSkillBoxOption(SkillBoxOption.All ^ (SkillBoxOption.None));
			noticeCenter.Post(ElectricStayDisplay.ElectricStayDisplayNotification,new Dictionary<string, object>(){{"show",true}});
			noticeCenter.RemoveRegister(HeroDie.HeroDieBeginNotification, this);
			base.stop ();
		}

		private void heroDieBegin(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			_normalOver = true;
			// The comparison uses the enum's underlying values. Statuses at or below Animate get a
			// one-off disappear_show copy at the hero's position, and the frog jumps straight to
			// Over.
			if(status <= HeroFrogStatus.Animate)
			{
				Hero hero = (Hero)unit;
				SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey(hero.spineKey);
				hero.node.parent.addChild(sa,hero.node.zOrder+1);
				sa.position = hero.node.position;
				sa.runRemoveActionByAnimation("disappear_show");
				status = HeroFrogStatus.Over;
			}
		}

		public override void resetElapsed (Dictionary<string, object> parameters)
		{
			base.resetElapsed (parameters);
			_currentDelay = 0;
			_delay = 0;
			_effectTime = parameters.floatValue("duration", 0);;
			// Returns to Prepare to replay the whole sequence with the new duration; if the status
			// is still Prepare, the setter ignores the assignment.
			status = HeroFrogStatus.Prepare;
		}

		#endregion
	}
}
