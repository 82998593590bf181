/*
 * Unmounts the hero from a monster after a ride and returns the monster to following as a pet, as
 * a status machine driven by the status setter. startWithUnit enters Prepare, which chains
 * directly into CombinerRetransform. update keeps the monster on the hero while the uncombine
 * track plays and shows the hero again after 0.33333334 seconds in CombinerHeroEffect. At the end
 * of the track it passes through CombinerDisappear straight into Over, which restores the pet
 * fixture, input and camera and marks the skill done. stop forces Over if the sequence has not
 * reached it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class CombinerOver : MonsterGroupSkill
	{
		public static string BossTrackPetUnCombine = "PetUnCombine";
		private float _currentDelay;
		private float _delay;
		private Hero _combineHero;
		private Spine.Unity.SkeletonAnimation _effectNode;
		private float _disappearDelay;
		private CombinerOverStatus _status;

		protected CombinerOverStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				// Each change resets _currentDelay, so each timed step counts from its own start.
				// Equal values are ignored, so the Over set in stop does nothing after a normal
				// finish.
				if (_status == value)
					return;
				_status = value;
				_currentDelay = 0f;
				if (_status == CombinerOverStatus.Prepare) {
					playPrepareAction();
				} else if (_status == CombinerOverStatus.CombinerRetransform) {
					playCombinerRetransformAction();
				} else if (_status == CombinerOverStatus.CombinerHeroEffect) {
					playCombinerHeroEffectAction();
				} else if (_status == CombinerOverStatus.CombinerDisappear) {
					playCombinerDisappearAction();
				} else if (_status == CombinerOverStatus.Over) {
					playOverAction();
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
			status = CombinerOverStatus.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (status == CombinerOverStatus.CombinerRetransform) {
				_currentDelay += dt;
				updateCombine(dt);
				// The first 0.33333334 seconds of the uncombine track pass before the hero
				// reappears.
				if (_currentDelay >= 0.33333334f) {
					status = CombinerOverStatus.CombinerHeroEffect;
				}
			} else if (status == CombinerOverStatus.CombinerHeroEffect) {
				_currentDelay += dt;
				updateCombine(dt);
				// By now _delay has been shortened by that first part, so the two steps together
				// last the length of the track.
				if (_currentDelay >= _delay) {
					status = CombinerOverStatus.CombinerDisappear;
				}
			}
		}

		private void updateCombine(float dt)
		{
			Monster monster = (Monster)unit;
			monster.setBodyPositionByHero();
			// Mirrors the monster to match the hero's facing: Left gives scaleX -1 and any other
			// direction gives 1.
			if (monster.hero.direct == HeroDirect.Left) {
				monster.updateScaleX(-1f);
			} else {
				monster.updateScaleX(1f);
			}
		}

		public override void stop()
		{
			status = CombinerOverStatus.Over;
			Monster monster = (Monster)unit;
			if (monster.needDeactivate) {
				monster.addFixNextFunc("triggerDeactivate", null);
			}
			// Resumes the item cooldowns that Combiner.startWithUnit stopped.
			noticeCenter.Post(AttackUI.ItemBoxSprite.ItemBoxCooldownStartNotification);
			base.stop();
		}

		public override bool isDone()
		{
			return _normalOver;
		}

		private void playPrepareAction()
		{
			Monster monster = (Monster)unit;
			BattleNode battleNode = (BattleNode)monster.baseNode;
			monster.removeLinearVelocity();

			_combineHero = monster.hero;
			// Invincibility and bullet ignoring last until playOverAction removes them.
			_combineHero.invincibleCount++;
			monster.updateOption(MonsterOption.optAddIgnoreBullet);
			BattleUI battleUi = (BattleUI)battleNode.baseUI;
			battleUi.skillBox.updateSkillBoxOption(SkillBoxOption.HideItem | SkillBoxOption.DisableItem);
			status = CombinerOverStatus.CombinerRetransform;
		}

		private void playCombinerRetransformAction()
		{
			Monster monster = (Monster)unit;
			// _delay holds the full uncombine track length returned by setTrack.
			_delay = monster.setTrack(BossTrackPetUnCombine);
			SpaceRuleUpdateObject spaceRuleUpdateObject = new SpaceRuleUpdateObject();
			spaceRuleUpdateObject.speed = 10f;
			ruleMgr.updateSpace(spaceRuleUpdateObject);

			Spine.Unity.SkeletonAnimation heroEffectAnimation = cacheMgr.getSkeletonAnimationForKey("eft_hero_2", false);
			_combineHero.parent.addChild(heroEffectAnimation, _combineHero.zOrder + 1);
			heroEffectAnimation.runRemoveActionByAnimation("hero1");
		}

		private void playCombinerHeroEffectAction()
		{
			_combineHero.visible = true;
			_combineHero.currentLayer = _combineHero.originLayer;
			_combineHero.needUpdateFixture = true;
			_combineHero.triggerInvincibleEffect(0.5f);
			// A 1-second track leaves about 0.667 seconds. A track shorter than the first step
			// leaves 0, so the next update moves on.
			_delay = Mathf.Max(0f, _delay - 0.33333334f);
		}
		private void playCombinerDisappearAction()
		{
			// This step has no wait: entering it ends the skill at once.
			status = CombinerOverStatus.Over;
		}
		private void playOverAction()
		{
			_normalOver = true;
			Monster monster = (Monster)unit;
			monster.removeLinearVelocity();
			INodeChild.removeFromParent(ref _effectNode);
			BattleNode battleNode = (BattleNode)monster.baseNode;
			// Restores the size from the "petCollisionSize" config before rebuilding the normal
			// fixture.
			monster.data.collisionSize = monster.data.getStringFromOtherConfig("petCollisionSize", null).sizeValue().toMP();
			monster.createNormalFixture();
			monster.isFollow = true;
			playMonsterFollowAction();

			_combineHero.addFixNextFunc("triggerFlyFloat", null);
			_combineHero.invincibleCount--;
			monster.updateOption(MonsterOption.optRemoveIgnoreBullet);
			BattleUI battleUi = (BattleUI)battleNode.baseUI;
			battleUi.skillBox.updateSkillBoxOption(SkillBoxOption.ShowItem | SkillBoxOption.EnableItem);
			// 恢复摄像头速度
			SpaceRuleUpdateObject spaceRuleUpdateObject = new SpaceRuleUpdateObject();
			// Also recenters the space on the hero, undoing the speed raised in
			// playCombinerRetransformAction.
			spaceRuleUpdateObject.centerUnit = _combineHero;
			spaceRuleUpdateObject.resetCameraSpeed = true;
			ruleMgr.updateSpace(spaceRuleUpdateObject);

			SkillBox skillBox = battleUi.skillBox;
			skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);

			_combineHero = null;
		}

		private void playMonsterFollowAction()
		{
			Monster monster = (Monster)unit;
			monster.track = MonsterTrack.PetMove;
		}
	}
}
