/*
 * Runs a timed sprint skill for the hero as two state machines advanced together in update: a bird
 * track (birdStatus) that follows the hero and then flies off, and a hero track (status) that
 * walks through catch, three dash stages and landing. The bird setter drives the hero setter at
 * CatchChangeBg, Catch and CatchOver, and the CatchOver hero state chains straight into
 * Dash1Prepare. Other systems learn of each stage through the notification center. Two registered
 * notifications feed back in, a background section change and a reward stop, and both are
 * unregistered in stop. startWithUnit and stop make paired changes to hero status, invincibility,
 * fuel speed and score, and the skill box attack option.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using DG.Tweening;
using QuavoLin.NotificationCenter;

namespace GamePlay
{
	/// <summary>
	/// Staged sprint: a bird catches the hero, then three dash stages run before the hero lands;
	/// bosses and enemy bullets are cleared at both start and stop.
	/// </summary>
	public class HeroSprint: HeroGroupSkill
	{
		/// <summary>
		/// Public notification names that other code can register for. They are posted at sprint
		/// start, at the background change, at each dash stage with a "stage" value of 1 to 3, and
		/// at DashOver with the landing "delay".
		/// </summary>
		public static string HeroSprintBeginNotification = "HeroSprintBeginNotification";
		public static string HeroSprintSpacePrepareNotification = "wHeroSprintSpacePrepareNotification";
		public static string HeroSprintSpaceOverNotification = "HeroSprintSpaceOverNotification";
		public static string HeroSprintSpaceDashNotification = "HeroSprintSpaceDashNotification";
		
		/// <summary>
		/// Every one of these hero track names is the same string, so the stages differ by timing
		/// and notifications rather than by track name.
		/// </summary>
		private static string HeroSprintCatchPrepareAnimate = "FlyFloat";
		private static string HeroSprintCatchAnimate = "FlyFloat";
		private static string HeroSprintCatchOverAnimate = "FlyFloat";
		private static string HeroSprintDash1Prepare = "FlyFloat";
		private static string HeroSprintDash1 = "FlyFloat";
		private static string HeroSprintDash2Prepare = "FlyFloat";
		private static string HeroSprintDash2 = "FlyFloat";
		private static string HeroSprintDash3Prepare = "FlyFloat";
		private static string HeroSprintDash3 = "FlyFloat";
		private static string HeroSprintDashOver = "FlyFloat";
		
		/// <summary>
		/// Timer for the hero states DashOver and PrepareEnd. The status setter resets it on each
		/// change, and _delay holds the target.
		/// </summary>
		private float _currentDelay;
		private float _delay;
		/// <summary>
		/// One running total shared by all six dash states. It starts at zero and only grows, so
		/// each dash target is measured from the start of Dash1Prepare.
		/// </summary>
		private float _dashDelay;
		/// <summary>
		/// Bird track timer pair; the bird setter resets _currentBirdDelay on every set.
		/// </summary>
		private float _birdDelay;
		private float _currentBirdDelay;
		/// <summary>
		/// One-shot delay after which the hero enters CatchPrepare while the bird is still in its
		/// catch-prepare stage.
		/// </summary>
		private float _extraBirdDelay;
		private float _currentExtraBirdDelay;
		private bool _needExtra;

		private float _prepareTime;
		private float _dashTime1;
		private float _dashTime2;
		private float _dashTime3;
		private Vector3 _speed;
		
		private SkeletonAnimation _birdSa;
		private HeroSprintBirdStatus _birdStatus;

		private HeroSprintStatus _status;

		/// <summary>
		/// Set by the reward-stop notification; Dash3 cannot end until it is true.
		/// </summary>
		private bool _needDashOver;

		public HeroSprint ()
		{
		}

		/// <summary>
		/// Bird track, advanced in update next to the hero status track. CatchChangeBg, Catch and
		/// CatchOver also drive the hero status.
		/// </summary>
		private HeroSprintBirdStatus birdStatus {
			get {
				return _birdStatus;
			}
			set {
				_birdStatus = value;

				if (_birdStatus == HeroSprintBirdStatus.CatchPrepare) {
					TrackEntry track = _birdSa.setAnimationForTrack(0, "dash1", false, 0);;
					// The bird leaves the catch-prepare stage one third of a second before its
					// "dash1" animation ends; that third is then spent in CatchChangeBg.
					_birdDelay = track.Animation.Duration - 1.0f / 3;
					// Forces a positive horizontal scale, so the later CatchOver move of screen
					// width times scaleX always goes toward positive x.
					_birdSa.scaleX = Mathf.Abs(_birdSa.scaleX);

					// If the bird delay is shorter than this half second, the bird leaves
					// CatchPrepare first and update stops checking _needExtra, so the hero goes
					// from Follow straight to CatchChangeBg. Example: a "dash1" of 0.7 gives a
					// bird delay of about 0.37.
					_extraBirdDelay = 0.5f;
					_currentExtraBirdDelay = 0;
					_needExtra = true;
				} else if (_birdStatus == HeroSprintBirdStatus.CatchChangeBg) {
					_birdDelay = 1.0f / 3;

					status = HeroSprintStatus.CatchChangeBg;
				} else if (_birdStatus == HeroSprintBirdStatus.Catch) {
					TrackEntry track = _birdSa.setAnimationForTrack(0, "dash2", true, 0);
					var duration = track.Animation.Duration;
					// Catch lasts a whole number of "dash2" loops that covers _prepareTime.
					// Example: prepare 1.0, loop 0.4 gives 1.2.
					_birdDelay = Mathf.Ceil(_prepareTime / duration) * duration;
					status = HeroSprintStatus.Catch;
				} else if (_birdStatus == HeroSprintBirdStatus.CatchOver) {
					// "dash3" loops while the tween moves the bird one screen width over that
					// animation's duration.
					TrackEntry track = _birdSa.setAnimationForTrack(0, "dash3", true, 0);
					var seq = DOTween.Sequence();
					seq.target = _birdSa;
					seq.Append(INodeAction.moveBy(_birdSa, new Vector3(Space.OriginSize.x * _birdSa.scaleX, 0), track.Animation.Duration));
					seq.OnComplete(INodeAction.removeCallBack(_birdSa));
					// The bird is handed to the tween, which removes it when done; clearing the
					// field keeps stop from removing it twice.
					_birdSa = null;
					status = HeroSprintStatus.CatchOver;
					// None matches no branch, so this re-entry only resets the timer and the bird
					// track stops advancing in update.
					birdStatus = HeroSprintBirdStatus.None;
				}
				_currentBirdDelay = 0;
			}
		}

		private HeroSprintStatus status {
			get {
				return _status;
			}
			set {
				// Repeated sets are ignored, so chained transitions fire each stage's
				// notifications only once.
				if (_status == value) {
					return;
				}
				_status = value;
				_currentDelay = 0;
				
				var hero = unit as Hero;

				if (_status == HeroSprintStatus.Follow) {
					hero.setTrack(HeroTrack.FlyFloat, false, false);
				} else if (_status == HeroSprintStatus.CatchPrepare) {
					hero.track = HeroSprintCatchPrepareAnimate;
				} else if (_status == HeroSprintStatus.CatchChangeBg) {
					noticeCenter.Post(HeroSprintSpacePrepareNotification);
				} else if (_status == HeroSprintStatus.Catch) {
					hero.track = HeroSprintCatchAnimate;
				} else if (_status == HeroSprintStatus.CatchOver) {
                    // This _delay is overwritten by Dash1Prepare later in the same chain, so the
                    // CatchOver track length times nothing.
                    _delay = hero.setTrack(HeroSprintCatchOverAnimate);
					// CatchOver, DashBegin and Dash1Prepare are entered in one chain inside this
					// setter.
					status = HeroSprintStatus.DashBegin;
				} else if (_status == HeroSprintStatus.DashBegin) {
					noticeCenter.Post(EnemyRule.RewardNotification);
					status = HeroSprintStatus.Dash1Prepare;
				} else if (_status == HeroSprintStatus.Dash1Prepare) {
                    var scene = unit.baseNode.baseScene as BattleScene;
                    scene.playHeroDashBGM();
					noticeCenter.Post(HeroSprintSpaceDashNotification, new Dictionary<string, object>{
						{"stage", 1}
					});
					hero.removeHeroDisplay();
                    // Dash1Prepare waits for this track's length, measured on the cumulative dash
                    // timer, which is still zero on entry.
                    _delay = hero.setTrack(HeroSprintDash1Prepare);
				} else if (_status == HeroSprintStatus.Dash1) {
					hero.track = HeroSprintDash1;
					// _dashDelay already includes the prepare time, so Dash1 ends when the total
					// reaches _dashTime1. Example: a 0.4 prepare track leaves 0.6 of Dash1.
					_delay = _dashTime1;
				} else if (_status == HeroSprintStatus.Dash2Prepare) {
					// Dash2Prepare keeps Dash1's target, which the timer has already reached, so
					// update moves on to Dash2 on the next frame.
					noticeCenter.Post(HeroSprintSpaceDashNotification, new Dictionary<string, object>{
						{"stage", 2}
					});
				} else if (_status == HeroSprintStatus.Dash2) {
					// Dash delays are cumulative because _dashDelay is never reset between stages.
					// With each stage at 1, Dash2 ends at total time 2.
					_delay = _dashTime1 + _dashTime2;
				} else if (_status == HeroSprintStatus.Dash3Prepare) {
					// Dash3Prepare keeps Dash2's target. After a normal Dash2 end that target is
					// already met. After a section-change skip at total 1.5, it waits until total
					// 2.
					noticeCenter.Post(HeroSprintSpaceDashNotification, new Dictionary<string, object>{
						{"stage", 3}
					});
				} else if (_status == HeroSprintStatus.Dash3) {
					_delay = _dashTime1 + _dashTime2 + _dashTime3;
				} else if (_status == HeroSprintStatus.DashOver) {
                    // The landing track length is both the DashOver wait and the "delay" sent in
                    // its notification.
                    _delay = hero.setTrack(HeroSprintDashOver);
					noticeCenter.Post(HeroSprintSpaceOverNotification, null, new Dictionary<string, object>{
						{"delay", _delay},
					});

					dashOver();
				} else if (_status == HeroSprintStatus.PrepareEnd) {
					hero.addHeroDisplay();
					// A zero delay moves update on to End on the next frame.
					_delay = 0;
				} else if (_status == HeroSprintStatus.End) {
					_normalOver = true;
				} else if (_status == HeroSprintStatus.DashDie) {
					// DashDie makes the same dashOver call as DashOver but ends the skill at once,
					// skipping the landing states.
					dashOver();
					_normalOver = true;
				}
			}
		}

		override public void initialize (Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			// Stage and prepare times are fixed at one second here and are not read from
			// parameters.
			_dashTime1 = 1;
			_dashTime2 = 1;
			_dashTime3 = 1;
			_prepareTime = 1;
		}

		/// <summary>
		/// Handler for SprintBgSectionChangeNotification; the message content is not used.
		/// </summary>
		private void sprintBgSectionChange (NotificationMessage msg)
		{
			// A section change skips the rest of Dash2 and goes straight to Dash3Prepare.
			if (status == HeroSprintStatus.Dash2) {
				status = HeroSprintStatus.Dash3Prepare;
			}
		}

		override public void unitUnderAttack (UnitUnderAttackObject obj)
		{
			// Once the dash is over or ending, damage no longer switches the sprint to DashDie.
			if (status >= HeroSprintStatus.DashOver) {
				return;
			}
			var hero = unit as Hero;
			// Only a hit that leaves zero lives stops the dash; DashDie then ends the skill
			// through _normalOver.
			if (hero.currentLives.isZero()) {
				status = HeroSprintStatus.DashDie;
			}
		}

		override public void startWithUnit (Unit unit)
		{
			base.startWithUnit(unit);
			// Both handlers are registered under this object, so stop can remove them by owner.
			noticeCenter.Register(EventNotification.SprintBgSectionChangeNotification, this, (msg)=>{
				sprintBgSectionChange(msg);
			});
			noticeCenter.Register(EnemyRule.RewardStopNotification, this, (msg) => {
				_needDashOver = true;
			});

            skillBox.updateSkillBoxOption(SkillBoxOption.DisableAttack | SkillBoxOption.None);

            var hero = (Hero)this.unit;
            // Reset to Live in stop.
            hero.status = HeroStatus.DashMove;
            // Paired with the decrement in stop; the two must stay balanced.
            hero.invincibleCount += 1;

            var bData = battleData;
            // Paired with decreaseSpeedRate and decreaseScore in stop.
            bData.fuelData.increaseSpeedRate();
            bData.fuelData.increaseScore();

            var bosses = unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
            foreach (Boss boss in bosses)
            {
                boss.suicide();
            }
            // Removes every unit in the Bullet group, after each boss has been told to suicide.
            unit.baseNode.unitMgr.deleteUnits(UnitGroup.Bullet);

            _birdSa = cacheMgr.getSkeletonAnimationForKey("bird");
            // Added to the hero's parent one z step behind the hero, so the bird is drawn under
            // it.
            hero.node.parent.addChild(_birdSa, hero.node.zOrder - 1);
            _birdSa.Skeleton.SetSkin("default");
            // Starts two units (through toMP) left of the space box x at the hero's height; update
            // snaps it to the hero during CatchPrepare and Catch.
            _birdSa.position = new Vector3(bData.spaceBox.x - 2.0f.toMP(), hero.position.y);
            // Hides the hero body and the electric display; stop shows both again.
            noticeCenter.Post(GamePlayNoticeDefine.HeroShowBodyNotification, false);
            noticeCenter.Post(ElectricStayDisplay.ElectricStayDisplayNotification, new Dictionary<string, object> { 
                {"show", false}
            });
			// Bird status is set first, so its timers are ready before the first update.
			birdStatus = HeroSprintBirdStatus.CatchPrepare;
			status = HeroSprintStatus.Follow;

			noticeCenter.Post(HeroSprintBeginNotification);
		}

		override public void update (float dt)
		{
			base.update(dt);
			var hero = unit as Hero;
			var heroPosition = hero.position;
			// The bird track runs first, so a hero status it sets this frame is picked up by the
			// hero branches below in the same frame.
			if (_birdStatus == HeroSprintBirdStatus.CatchPrepare) {
				_birdSa.position = heroPosition;
				if (_needExtra) {
					_currentExtraBirdDelay += dt;
					if (_currentExtraBirdDelay >= _extraBirdDelay) {
						_needExtra = false;
						status = HeroSprintStatus.CatchPrepare;
					}
				}
				_currentBirdDelay += dt;
				if (_currentBirdDelay >= _birdDelay) {
					birdStatus = HeroSprintBirdStatus.CatchChangeBg;
				}
			} else if (_birdStatus == HeroSprintBirdStatus.CatchChangeBg) {
				_currentBirdDelay += dt;
				if (_currentBirdDelay >= _birdDelay) {
					birdStatus = HeroSprintBirdStatus.Catch;
				}
			} else if (_birdStatus == HeroSprintBirdStatus.Catch) {
				_birdSa.position = heroPosition;
				_currentBirdDelay += dt;
				if (_currentBirdDelay >= _birdDelay) {
					birdStatus = HeroSprintBirdStatus.CatchOver;
				}
			}
			// Follow through Catch have no branch here; only the bird track moves them on.
			if (_status == HeroSprintStatus.Dash1Prepare) {
				_dashDelay += dt;
				if (_dashDelay >= _delay) {
					status = HeroSprintStatus.Dash1;
				}
			} else if (_status == HeroSprintStatus.Dash1) {
				_dashDelay += dt;
				if (_dashDelay >= _delay) {
					status = HeroSprintStatus.Dash2Prepare;
				}
			} else if (_status == HeroSprintStatus.Dash2Prepare) {
				_dashDelay += dt;
				if (_dashDelay >= _delay) {
					status = HeroSprintStatus.Dash2;
				}
			} else if (_status == HeroSprintStatus.Dash2) {
				_dashDelay += dt;
				if (_dashDelay >= _delay) {
					status = HeroSprintStatus.Dash3Prepare;
				}
			} else if (_status == HeroSprintStatus.Dash3Prepare) {
				_dashDelay += dt;
				if (_dashDelay >= _delay) {
					status = HeroSprintStatus.Dash3;
				}
			} else if (_status == HeroSprintStatus.Dash3) {
				_dashDelay += dt;
				// Dash3 also waits for the reward-stop notification, not just for its time.
				if (_dashDelay >= _delay && _needDashOver) {
					status = HeroSprintStatus.DashOver;
				}
			} else if (_status == HeroSprintStatus.DashOver) {
                
				// DashOver and PrepareEnd use _currentDelay, which the setter resets, unlike the
				// cumulative dash timer.
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = HeroSprintStatus.PrepareEnd;
				}
			} else if (_status == HeroSprintStatus.PrepareEnd) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = HeroSprintStatus.End;
				}
			}
		}

		override public void stop ()
		{
            skillBox.updateSkillBoxOption(SkillBoxOption.EnableAttack);
            noticeCenter.Post(GamePlayNoticeDefine.HeroShowBodyNotification, true);
            noticeCenter.Post(ElectricStayDisplay.ElectricStayDisplayNotification, new Dictionary<string, object> { 
                {"show", true}
            });
			// Stop still runs the end states so dashOver or _normalOver happen even on an early
			// stop.
			if (unit.currentLives.isZero()) {
				status = HeroSprintStatus.DashDie;
			} else {
				status = HeroSprintStatus.End;
			}
			INodeChild.removeFromParent(ref _birdSa);
            var hero = (Hero)unit;
            // Restores the status that startWithUnit changed to DashMove.
            hero.status = HeroStatus.Live;
            var bosses = unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
            foreach (Boss boss in bosses)
            {
                boss.suicide();
            }
            unit.baseNode.unitMgr.deleteUnits(UnitGroup.Bullet);

            var battleData = this.battleData;
            battleData.fuelData.decreaseSpeedRate();
            battleData.fuelData.decreaseScore();

            hero.invincibleCount -= 1;
            // Posted on every stop, whether or not the sprint reached DashBegin.
            noticeCenter.Post(EnemyRule.NormalStartNotification);
			noticeCenter.RemoveRegister(EventNotification.SprintBgSectionChangeNotification, this);
			noticeCenter.RemoveRegister(EnemyRule.RewardStopNotification, this);
			base.stop();
		}

		/// <summary>
		/// Queues the named hero function through addFixNextFunc; called on entering DashOver and
		/// DashDie.
		/// </summary>
		private void dashOver ()
		{
			var hero = unit as Hero;
			hero.addFixNextFunc("removeDashFixture");
		}
	}
}
