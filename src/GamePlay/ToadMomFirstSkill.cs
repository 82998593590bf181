/*
 * Runs a Prepare, Stay, Wait, WaitOver, Over boss skill driven by round and path objects, with an
 * extra spine effect attached to the boss during the effect phase. Entering Stay starts the round
 * and path objects, plays the looped skill track and adds the effect above the boss's own
 * skeleton. The round object's stop moves the skill to Wait, which lasts until the path is done,
 * and entering Over plays the closing track and detaches the effect. While the effect is set,
 * bone-based points come from its fazhang bone instead of the base lookup.
 */
using UnityEngine;

namespace GamePlay {
	public class ToadMomFirstSkill : ToadMomSkill {
		private float _currentDelay;
		private float _delay;
		private float _currentEffectTime;
		/// <summary>
		/// The effect skeleton is added on entering Stay and removed on entering Over;
		/// getBonePointByOtherConfig reads from it while it is set.
		/// </summary>
		private Spine.Unity.SkeletonAnimation _sa;
		private ToadMomFirstSkillStatus _status;
		private string BossTrackToadMomFirstSkillPrepare = "ToadMomFirstSkillPrepare";
		private string BossTrackToadMomFirstSkill = "ToadMomFirstSkill";
		private string BossTrackToadMomFirstSkillOver = "ToadMomFirstSkillOver";

		private ToadMomFirstSkillStatus status {
			get {
				return _status;
			}
			set {
				_status = value;
				Boss boss = (Boss)unit;
				if (_status == ToadMomFirstSkillStatus.Prepare) {
					_delay = boss.setTrack (BossTrackToadMomFirstSkillPrepare);
				} else if (_status == ToadMomFirstSkillStatus.Stay) {
					boss.track = BossTrackToadMomFirstSkill;
					_roundObject.start ();
					_pathObject.start ();
					_currentEffectTime = 0f;
					_sa = cacheMgr.getSkeletonAnimationForKey ("eft_ammo_118", false); 
					// Placed one z-order above the boss skeleton so that the effect draws in front
					// of it.
					boss.addChild (_sa, boss.sa.zOrder + 1);
					_sa.setAnimationForTrack(0, "ammo1", true);
				} else if (_status == ToadMomFirstSkillStatus.WaitOver) {
					float animateDelay = boss.getTrackAnimateDelay (boss.track);
					// Waits out the rest of the current track loop: effect time 4.5 with a 2.0
					// loop gives 6.0 - 4.5 = 1.5.
					_delay = Mathf.Ceil (_currentEffectTime / animateDelay) * animateDelay - _currentEffectTime;
				} else if (_status == ToadMomFirstSkillStatus.Over) {
					_delay = boss.setTrack (BossTrackToadMomFirstSkillOver);
					INodeChild.removeFromParent (ref _sa);
				}
				_currentDelay = 0f;
			}
		}

		public override void startWithUnit(Unit unit) {
			base.startWithUnit (unit);
			status = ToadMomFirstSkillStatus.Prepare;
		}

		public override void update(float dt) {
			base.update (dt);
			_pathObject.update (dt);
			if (_status == ToadMomFirstSkillStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ToadMomFirstSkillStatus.Stay;
				}
			} else if (_status == ToadMomFirstSkillStatus.Stay) {
				_currentEffectTime += dt;
				_roundObject.update (dt);
			} else if (_status == ToadMomFirstSkillStatus.Wait) {
				// Effect time keeps counting in Wait so that WaitOver can line up with the loop.
				_currentEffectTime += dt;
				if (_pathObject.isDone ()) {
					status = ToadMomFirstSkillStatus.WaitOver;
				}
			} else if (_status == ToadMomFirstSkillStatus.WaitOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ToadMomFirstSkillStatus.Over;
				}
			} else if (_status == ToadMomFirstSkillStatus.Over) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					_normalOver = true;
				}
			}
		}

		public override void roundStop(RoundObject roundObject) {
			status = ToadMomFirstSkillStatus.Wait;
		}

		protected override Vector3 getBonePointByOtherConfig() {
			if (_sa) {
				return _sa.getBonePosition (unit.baseNode, "fazhang");
			}
			return base.getBonePointByOtherConfig ();
		}
	}
}
