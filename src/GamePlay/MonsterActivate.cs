/*
 * Runs a monster's activation as a short state machine driven by the status setter: each
 * assignment resets the timer and plays the entry action for the new state, and update moves on
 * from a timed state once _currentDelay reaches _delay. startWithUnit enters Prepare, which at
 * once chains either to AppearEffect and then Appear, or, when _type is the combiner effect, to
 * CombinerTransform; both paths end in Over. Over sets _normalOver, which isDone reports, and
 * restores what Prepare turned off: the skill box item option, and on the combiner path the hero's
 * invincibility count and hero skills.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace GamePlay
{
	public class MonsterActivate : MonsterGroupSkill
	{
		public MonsterActivate ()
		{
			
		}

		/// <summary>
		/// The new value is stored before the entry action runs, so an action may itself assign
		/// status, as playPrepareAction does, and that nested transition finishes inside this call.
		/// Assigning the current value does nothing, so an entry action never replays.
		/// </summary>
		protected MonsterActivatingStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				if(_status == value) return;
				
				_status = value;

				// Each state times itself from zero; the entry action below sets _delay for the
				// states that update times.
				_currentDelay = 0;

				if(_status == MonsterActivatingStatus.Prepare)
				{
					playPrepareAction();
				}
				else if(_status == MonsterActivatingStatus.AppearEffect)
				{
					playAppearEffectAction();
				}
				else if(_status == MonsterActivatingStatus.Appear)
				{
					playAppearAction();
				}
				else if(_status == MonsterActivatingStatus.CombinerTransform)
				{
					playCombinerTransformAction();
				}
				else if(_status == MonsterActivatingStatus.Over)
				{
					playOverAction();
				}
			}
		}

		private string _type;

		private float _currentDelay;

		/// <summary>
		/// Length of the current timed state, taken from the animation or track started on entry; a
		/// state whose entry sets nothing keeps the previous value.
		/// </summary>
		private float _delay;

		private Spine.Unity.SkeletonAnimation _effectNode;

		private Hero _combineHero;

		private MonsterActivatingStatus _status;
		
		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);

			_type = string.Empty;
			
			_normalOver = false;
		}
		
		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);
			
			status = MonsterActivatingStatus.Prepare;
		}
		
		public override void update (float dt)
		{
			base.update (dt);

			// Prepare and Over are left or finished inside their entry actions, so only the three
			// timed states need work here.
			if(status == MonsterActivatingStatus.AppearEffect)
			{
				_currentDelay += dt;
				
				// The effect node sits under the foreground skeleton layer, not under the unit, so
				// it is moved to the unit each frame to follow it.
				if(_effectNode)
				{
					_effectNode.position = unit.position;
				}
				
				if(_currentDelay >= _delay)
				{
					status = MonsterActivatingStatus.Appear;
				}
			}
			else if(status == MonsterActivatingStatus.Appear)
			{
				_currentDelay += dt;

				if(_currentDelay >= _delay)
				{
					status = MonsterActivatingStatus.Over;
				}
			}
			else if(status == MonsterActivatingStatus.CombinerTransform)
			{
				_currentDelay += dt;

				_effectNode.position = unit.position;

				// On the combiner path the monster body is pinned to the hero each frame while the
				// transform track plays.
				Monster monster = (Monster)unit;
				
				monster.setBodyPositionByHero();
				
				if(_currentDelay >= _delay)
				{
					status = MonsterActivatingStatus.Over;
				}
			}
		}

		public override void stop ()
		{
			// If status is already Over the setter returns early, so the over action runs at most
			// once even when stop follows a normal finish.
			status = MonsterActivatingStatus.Over;

			base.stop ();
		}
		
		public override bool isDone ()
		{
			return _normalOver;
		}

		private void playPrepareAction()
		{
			// Enters activation: marks the monster as activating, blocks repositioning, disables
			// items in the skill box and plays a sound before choosing the next state.
			Monster monster = (Monster)unit;
			
			monster.activateStatus = MonsterActivateStatus.Activiting;
			
			monster.status = MonsterStatus.MoveCannotReposition;

			BattleNode battleNode = (BattleNode)monster.baseNode;
			
			BattleUI battleUI = (BattleUI)battleNode.baseUI;

			battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);

			soundManager.addSound("BossFatal");

			if(_type == SkillEffect.EffectCombiner)
			{
				monster.isFollow = false;
				
				// The collision size is looked up by the monster's stage string in the
				// collisionSize config, converted and stored before the normal fixture is added,
				// so the new fixture uses that stage's size.
				Dictionary<string, object> collisionSize = monster.data.getOtherConfig("collisionSize", null).toDictionary();
				
				string sizeString = collisionSize.stringValue(monster.stageString, null);
				
				monster.data.collisionSize = sizeString.sizeValue().toMP();
				
			    monster.addChangeNormalFixture();

			    monster.removeLinearVelocity();
				
				_combineHero = monster.hero;
				
				// Raised here and lowered in playOverAction; the two must stay paired or the hero
				// keeps an extra invincibility count.
				_combineHero.invincibleCount++;
				
				monster.updateOption(MonsterOption.optAddIgnoreBullet);
				
				battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.DisableHeroSkill);
			}

			if(_type == SkillEffect.EffectCombiner)
			{
				status = MonsterActivatingStatus.CombinerTransform;
			}
			else
			{
				status = MonsterActivatingStatus.AppearEffect;
			}
		}
		
		private void playAppearEffectAction()
		{
			// Any earlier effect node is removed first so only one effect is attached at a time.
			INodeChild.removeFromParent(ref _effectNode);

			string name = "eft_petskills_14";
			
			_effectNode = cacheMgr.getSkeletonAnimationForKey(name, true);			
			
			unit.baseNode.getChild(ShowTag.BattleForeSkeletonNode, false).addChild(_effectNode, Floor.ThirteenthFloor);

			_effectNode.Skeleton.SetSkin("default");
			
			TrackEntry trackEntry = _effectNode.setAnimationForTrack(0, "eft_appear", false);
			
			// If no track entry is returned, _delay keeps its previous value instead of the
			// effect's duration.
			if(trackEntry != null)
			{
				_delay = trackEntry.Animation.Duration;
			}
			
			_effectNode.position = unit.position;
		}
		
		/// <summary>
		/// Same setup as the appear effect but plays the disappear animation; called when the
		/// combiner transform begins.
		/// </summary>
		private void playDisappearEffectAnimation()
		{
			INodeChild.removeFromParent(ref _effectNode);
			
			string name = "eft_petskills_14";
			
			_effectNode = cacheMgr.getSkeletonAnimationForKey(name, true);			
			
			unit.baseNode.getChild(ShowTag.BattleForeSkeletonNode, false).addChild(_effectNode, Floor.ThirteenthFloor);
			
			_effectNode.Skeleton.SetSkin("default");
			
			TrackEntry trackEntry = _effectNode.setAnimationForTrack(0, "eft_disappear", false);
			
			if(trackEntry != null)
			{
				_delay = trackEntry.Animation.Duration;
			}
			
			_effectNode.position = unit.position;
		}

		private void playAppearAction()
		{
			Monster monster = (Monster)unit;
			
			INodeChild.removeFromParent(ref _effectNode);

			monster.visible = true;
			
			// The duration returned by setTrack becomes the state's length, so Appear lasts as
			// long as the show track.
			_delay = monster.setTrack(MonsterTrack.PetAppearShow);
		}

		private void playCombinerTransformAction()
		{
			Monster monster = (Monster)unit;

			playDisappearEffectAnimation();

			monster.setBodyPositionByHero();
			
			monster.removeLinearVelocity();
			
			monster.visible = true;
			
			monster.rotation = 0;
			
			// The returned duration of the combine track decides when update moves to Over.
			_delay = monster.setTrack(BossTrackPetCombine);
		
			// Centers the space rule on the monster with speed 10 for the transform;
			// playOverAction later asks it to reset the camera speed.
			SpaceRuleUpdateObject updateObject = new SpaceRuleUpdateObject();
			
			updateObject.centerUnit = monster;
			
			updateObject.speed = 10;
			
			ruleMgr.updateSpace(updateObject);
			
			// While merged the hero is hidden and its fixture updates stop; a one-off effect node
			// is added just above the hero and removes itself after its animation.
			_combineHero.needUpdateFixture = false;
			
			_combineHero.visible = false;
			
			Spine.Unity.SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_hero_2", false);
			
			_combineHero.parent.addChild(sa, _combineHero.zOrder + 1);
			
			sa.runRemoveActionByAnimation("hero2");
		}
		
		private void playOverAction()
		{
			_normalOver = true;
			
			Monster monster = (Monster)unit;

			INodeChild.removeFromParent(ref _effectNode);

			BattleNode battleNode = (BattleNode)monster.baseNode;
			
			BattleUI battleUI = (BattleUI)battleNode.baseUI;

			battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);

			if(_type == SkillEffect.EffectCombiner)
			{
				battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.EnableHeroSkill);

				_combineHero.invincibleCount--;
				
				monster.updateOption(MonsterOption.optRemoveIgnoreBullet);
				
				monster.removeLinearVelocity();
				
				monster.setTrack(MonsterTrack.PetCombineFloat, true, false);
				
				SpaceRuleUpdateObject updateObject = new SpaceRuleUpdateObject();
				
				updateObject.resetCameraSpeed = true;
				
				ruleMgr.updateSpace(updateObject);
			}
			else
			{
				monster.track = MonsterTrack.PetFollow;
			}

			// Only a monster still marked as activating becomes active and queues the chase;
			// otherwise a forced deactivate is queued instead.
			if(monster.activateStatus == MonsterActivateStatus.Activiting)
			{
				monster.activateStatus = MonsterActivateStatus.Actived;
				
				monster.addFixNextFunc("triggerChase", null, false, 0);
			}
			else
			{
				monster.addFixNextFunc("triggerForceDeactivate", null, false, 0);
			}
		}
		
		public static string BossTrackPetCombine = "PetCombine";
	}
}
