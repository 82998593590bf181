/*
 * Runs a monster's deactivation as a state machine in the same style as activation: status
 * assignments reset the timer and run entry actions, and update advances the timed states. Prepare
 * marks the monster as deactivating and branches: the normal path removes it from its hero,
 * triggers the last valid skill command, plays the disappear track and then the disappear effect
 * before Over; the combiner path plays the uncombine track, reveals the hero after a third of a
 * second, hides the monster and ends in Over. Over marks the monster not activated and flags it
 * with deleteLater; on the combiner path it also restores the pet fixture, follow movement,
 * invincibility, hero skills and camera.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;
using QuavoLin;

namespace GamePlay
{
	public class MonsterDeactivate : MonsterGroupSkill
	{
		public MonsterDeactivate ()
		{
			
		}

		protected MonsterDeactivateStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				// Stored before the entry action, so playPrepareAction and
				// playCombinerDisappearAction can chain to the next state from inside this setter.
				if(_status == value) return;
				
				_status = value;

				_currentDelay = 0;

				if(_status == MonsterDeactivateStatus.Prepare)
				{
					playPrepareAction();
				}
				else if(_status == MonsterDeactivateStatus.Disappear)
				{
					playDisappearAction();
				}
				else if(_status == MonsterDeactivateStatus.DisappearEffect)
				{
					playDisappearEffectAction();
				}
				else if(_status == MonsterDeactivateStatus.CombinerRetransform)
				{
					playCombinerRetransformAction();
				}
				else if(_status == MonsterDeactivateStatus.CombinerHeroEffect)
				{
					playCombinerHeroEffectAction();
				}
				else if(_status == MonsterDeactivateStatus.CombinerDisappear)
				{
					playCombinerDisappearAction();
				}
				else if(_status == MonsterDeactivateStatus.Over)
				{
					playOverAction();
				}
			}
		}

		private float _currentDelay;

		private float _delay;

		private Hero _combineHero;

		/// <summary>
		/// Set only by stop, so playOverAction can tell a forced end from a normal one.
		/// </summary>
		private bool _forceOver;

		private string _type;

		private Spine.Unity.SkeletonAnimation _effectNode;

		private float _disappearDelay;

		private MonsterDeactivateStatus _status;
		
		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);

			_type = string.Empty;
			
			_normalOver = false;
		}
		
		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);
			
			status = MonsterDeactivateStatus.Prepare;
		}
		
		public override void update (float dt)
		{
			base.update (dt);

			// Prepare, CombinerDisappear and Over are left or finished inside their entry actions;
			// only the remaining four states are timed here.
			if(status == MonsterDeactivateStatus.Disappear)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					status = MonsterDeactivateStatus.DisappearEffect;
				}
			}
			else if(status == MonsterDeactivateStatus.DisappearEffect)
			{
				_currentDelay += dt;
				
				if(_effectNode)
				{
					_effectNode.position = unit.position;
				}
				
				if(_currentDelay >= _delay)
				{
					status = MonsterDeactivateStatus.Over;
				}
			}
			else if(status == MonsterDeactivateStatus.CombinerRetransform)
			{
				_currentDelay += dt;

				updateCombine(dt);

				// This state has a fixed length of one third of a second, not _delay; the rest of
				// the uncombine track is timed in CombinerHeroEffect.
				if(_currentDelay >= 1 / 3f)
				{
					status = MonsterDeactivateStatus.CombinerHeroEffect;
				}
			}
			else if(status == MonsterDeactivateStatus.CombinerHeroEffect)
			{
				_currentDelay += dt;
				
				updateCombine(dt);

				if(_currentDelay >= _delay)
				{
					status = MonsterDeactivateStatus.CombinerDisappear;
				}
			}
		}

		/// <summary>
		/// During the combiner states the monster body stays on the hero and faces the hero's
		/// direction by flipping its x scale.
		/// </summary>
		private void updateCombine(float dt)
		{
			Monster monster = (Monster)unit;
			
			monster.setBodyPositionByHero();
			
			if(monster.hero.direct == HeroDirect.Left)
			{
				monster.updateScaleX(-1);
			}
			else
			{
				monster.updateScaleX(1);
			}
		}

		public override void stop ()
		{
			// Set before the status change so playOverAction sees it and skips triggering the last
			// skill command.
			_forceOver = true;
			
			// If status is already Over the setter returns early and nothing runs again.
			status = MonsterDeactivateStatus.Over;

			base.stop ();
		}
		
		public override bool isDone ()
		{
			return _normalOver;
		}

		private void playPrepareAction()
		{
			Monster monster = (Monster)unit;
			
			monster.activateStatus = MonsterActivateStatus.Deactiviting;
			
			monster.status = MonsterStatus.DieCannotReposition;
			
			BattleNode battleNode = (BattleNode)monster.baseNode;

			if(_type == SkillEffect.EffectCombiner)
			{
		        monster.removeLinearVelocity();
				
				_combineHero = monster.hero;

				_combineHero.invincibleCount++;
				
				monster.updateOption(MonsterOption.optAddIgnoreBullet);
				
				BattleUI battleUI = (BattleUI)battleNode.baseUI;
				
				battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.DisableHeroSkill);
			}
			else
			{
				 // On the normal path the monster is detached from its hero and the last valid
				 // skill command is triggered at the start, before the disappear animations.
				 Hero hero = monster.hero;
				
				hero.triggerRemoveMonster(monster);

				battleNode.commandManager.triggerLastValidSkillCommand();
			}

			if(_type == SkillEffect.EffectCombiner)
			{
				status = MonsterDeactivateStatus.CombinerRetransform;
			}
			else
			{
				status = MonsterDeactivateStatus.Disappear;
			}
		}
		
		private void playDisappearAction()
		{		
			Monster monster = (Monster)unit;
			
			// Disappear lasts as long as the returned track duration.
			_delay = monster.setTrack(MonsterTrack.PetDisappearShow);
		}

		private void playAppearAction()
		{
			Monster monster = (Monster)unit;

			_disappearDelay = monster.setTrack(MonsterTrack.PetAppearShow);
		}

		private void playDisappearEffectAction()
		{
			Monster monster = (Monster)unit;
			
			// The monster is hidden while the separate effect node plays at its position; _delay
			// becomes the effect's duration when a track entry is returned.
			monster.visible = false;

			playDisappearEffectAnimation();
		}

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
		
		private void playAppearEffectAnimation()
		{
			INodeChild.removeFromParent(ref _effectNode);
			
			string name = "eft_petskills_14";
			
			_effectNode = cacheMgr.getSkeletonAnimationForKey(name, true);			
			
			unit.baseNode.getChild(ShowTag.BattleForeSkeletonNode, false).addChild(_effectNode, Floor.ThirteenthFloor);
			
			_effectNode.Skeleton.SetSkin("default");
			
			TrackEntry trackEntry = _effectNode.setAnimationForTrack(0, "eft_appear", false);
			
			if(trackEntry != null)
			{
				_delay = trackEntry.Animation.Duration;
			}
			
			_effectNode.position = unit.position;
			
			_effectNode.scale = 3.0f;
		}

		private void playCombinerRetransformAction()
		{
			Monster monster = (Monster)unit;
			
			// _delay holds the full uncombine track length here; CombinerHeroEffect later shortens
			// it by the third of a second already spent.
			_delay = monster.setTrack(BossTrackPetUnCombine);
			
			SpaceRuleUpdateObject updateObject = new SpaceRuleUpdateObject();
			
			updateObject.speed = 10;
			
			ruleMgr.updateSpace(updateObject);
			
			Spine.Unity.SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_hero_2", false);
			
			_combineHero.parent.addChild(sa, _combineHero.zOrder + 1);
			
			sa.runRemoveActionByAnimation("hero1");
		}

		private void playCombinerHeroEffectAction()
		{
			_combineHero.visible = true;

			_combineHero.currentLayer = _combineHero.originLayer;

			_combineHero.needUpdateFixture = true;

			_combineHero.triggerInvincibleEffect(0.5f);
			
			// Example: a 1.0 s uncombine track spends 1/3 s in CombinerRetransform, then _delay =
			// max(0, 1.0 - 0.333) ≈ 0.667 s here, so both states together last the track's length;
			// a track shorter than 1/3 s gives 0 and the next update moves on.
			_delay = Mathf.Max(0, _delay - 1 / 3f);
		}
		
		private void playCombinerDisappearAction()
		{
			Monster monster = (Monster)unit;
			
			monster.visible = false;
			
			// The monster is hidden and the machine goes straight to Over, so this state is never
			// timed.
			status = MonsterDeactivateStatus.Over;
		}
		
		private void playOverAction()
		{
			_normalOver = true;
			
			Monster monster = (Monster)unit;

			monster.activateStatus = MonsterActivateStatus.NotActivated;

			monster.removeLinearVelocity();

			INodeChild.removeFromParent(ref _effectNode);

			BattleNode battleNode = (BattleNode)monster.baseNode;

			if(_type == SkillEffect.EffectCombiner)
			{
				// The size from petCollisionSize is stored before the normal fixture is created,
				// so the pet fixture gets that size back.
				monster.data.collisionSize = monster.data.getStringFromOtherConfig("petCollisionSize", null).sizeValue().toMP();

				monster.createNormalFixture();

				monster.isFollow = true;

				playMonsterFollowAction();

				_combineHero.addFixNextFunc("triggerFlyFloat", null, false, 0);
				
				// Matches the increment in playPrepareAction.
				_combineHero.invincibleCount--;
				
				monster.updateOption(MonsterOption.optRemoveIgnoreBullet);
				
				BattleUI battleUI = (BattleUI)battleNode.baseUI;
				
				battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.EnableHeroSkill);

				SpaceRuleUpdateObject updateObject = new SpaceRuleUpdateObject();

				// Centers the space rule back on the hero and resets camera speed, undoing the
				// speed set in playCombinerRetransformAction.
				updateObject.centerUnit = _combineHero;

				updateObject.resetCameraSpeed = true;

				ruleMgr.updateSpace(updateObject);

				_combineHero = null;

				Hero hero = monster.hero;
				
				hero.triggerRemoveMonster(monster);

				// A forced stop skips triggering the last skill command.
				if(!_forceOver)
					battleNode.commandManager.triggerLastValidSkillCommand();
			}
			
			// Both paths end by flagging the monster for deletion.
			monster.deleteLater = true;
		}
		
		private void playMonsterFollowAction()
		{
			Monster monster = (Monster)unit;

			monster.track = MonsterTrack.PetMove;
		}

		public static string BossTrackPetUnCombine = "PetUnCombine";
	}
}
