/*
 * Temporarily swaps a monster's spine for a chicken form and back, timed by a status machine
 * stepped in update. startWithUnit saves the monster's status and enters Prepare, and the next
 * update enters Change, which plays the transform track. Animate then floats for the configured
 * duration, AnimateOver plays the untransform track, and Over restores the spine and fixture and
 * marks the skill done. resetElapsed restarts the sequence with a new duration, and stop chooses
 * which monster status to restore.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class MonsterChicken : MonsterGroupSkill
	{
		private float _effectTime;
		private float _currentDelay;
		private float _delay;

		private MonsterChickenStatus _status;
		/// <summary>
		/// The monster's status before the transform; stop puts it back unless the monster is the
		/// hero's ride.
		/// </summary>
		private MonsterStatus _previousMonsterStatus;

		private MonsterChickenStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				if (_status == value)
					return;
				_status = value;
				// Each change restarts the step timer.
				_currentDelay = 0;
				Monster monster = (Monster)unit;
				if (_status == MonsterChickenStatus.Change) {
					monster.createChickenFixture();
					monster.changeSpine("EventChicken");
					// Change lasts as long as the pet-combine track.
					_delay = monster.setTrack(MonsterActivate.BossTrackPetCombine);
					Spine.Unity.SkeletonAnimation effect = cacheMgr.getSkeletonAnimationForKey(monster.spineKey, false);

					monster.node.parent.addChild(effect, monster.node.zOrder + 1);
					effect.position = monster.node.position;
					effect.runRemoveActionByAnimation("heromode_appear_eft" + (IntConvert.toCCRandomIndex(3) + 1));
				} else if (_status == MonsterChickenStatus.Animate) {
					monster.setTrack(MonsterTrack.PetCombineFloat, true, false);
					// Animate lasts the configured duration.
					_delay = _effectTime;
				} else if (_status == MonsterChickenStatus.AnimateOver) {
					_delay = monster.setTrack(MonsterDeactivate.BossTrackPetUnCombine);
					Spine.Unity.SkeletonAnimation effect = cacheMgr.getSkeletonAnimationForKey(monster.spineKey, false);

					monster.node.parent.addChild(effect, monster.node.zOrder + 1);
					effect.position = monster.node.position;
					effect.runRemoveActionByAnimation("heromode_disappear_eft");
				} else if (_status == MonsterChickenStatus.Over) {
					Hero hero = monster.hero;
					// A monster the hero is currently riding gets the combined fixture back; any
					// other monster gets the normal one.
					if (hero.combineMonster == monster) {
						monster.createCombineFixture();
					} else {
						monster.createNormalFixture();
					}
					// Reads the track name before changeSpine so the restored spine resumes the
					// same track.
					string track = monster.track;
					monster.changeSpine(null);
					if (track != null) {
						monster.setTrack(track, true);
					}
					_normalOver = true;
				}
			}
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			// A missing duration gives 0, so Animate ends on its first update.
			_effectTime = parameters.floatValue("duration", 0f);
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			skillBox.updateSkillBoxOption(SkillBoxOption.HideItem | SkillBoxOption.DisableAttack);

			Monster monster = (Monster)this.unit;
			_previousMonsterStatus = monster.status;
			monster.status = MonsterStatus.AnimateEffect;
			status = MonsterChickenStatus.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);
			// Prepare has no action of its own; it only defers Change to the first update.
			if (status == MonsterChickenStatus.Prepare) {
				status = MonsterChickenStatus.Change;
			} else if (status == MonsterChickenStatus.Change) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterChickenStatus.Animate;
				}
			} else if (status == MonsterChickenStatus.Animate) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterChickenStatus.AnimateOver;
				}
			} else if (status == MonsterChickenStatus.AnimateOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterChickenStatus.Over;
				}
			}
		}

		public override void stop()
		{
			Monster monster = (Monster)unit;
			// Puts the monster back into the combiner status, so a chicken transform during a ride
			// hands back to the ride; otherwise restores the status it had before the transform.
			if (monster.hero != null && monster.hero.combineMonster == monster) {
				monster.status = MonsterStatus.Combiner;
			} else {
				monster.status = _previousMonsterStatus;
			}
			status = MonsterChickenStatus.Over;
			// Re-enables the attack and shows the items that startWithUnit disabled and hid.
			skillBox.updateSkillBoxOption(SkillBoxOption.EnableAttack | SkillBoxOption.ShowItem);
			base.stop();
		}

		public override void resetElapsed(Dictionary<string, object> parameters)
		{
			base.resetElapsed(parameters);
			_currentDelay = 0;
			_delay = 0;
			_effectTime = parameters.floatValue("duration", 0f);
			// Setting Prepare lets the next update replay the whole change. If the status is
			// already Prepare, the setter ignores the assignment, but the sequence still continues
			// from Prepare.
			status = MonsterChickenStatus.Prepare;
		}
	}
}
