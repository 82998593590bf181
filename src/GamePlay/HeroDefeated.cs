/*
 * Plays the hero's defeat sequence. On start it raises the invincible, static and contact
 * counters, marks the hero Defeated, clears all commands, disables the skill box and posts the
 * begin notification. It then plays the Fail animation; when that animation's length has passed,
 * the hero returns to the FlyFloat track and the action reports done. stop reverses every counter
 * and option and sets the hero back to Normal, so start and stop must run in pairs.
 */
using UnityEngine;

namespace GamePlay
{
	public class HeroDefeated : SkillInterval
	{
		public static string HeroDefeatedBeginNotification = "HeroDefeatedBeginNotification";
		public static string HeroDefeatedNotification = "HeroDefeatedNotification";
		private static string HeroDefeatedAnimate = "Fail";

		private float _currentDelay = 0;
		private float _delay;
		private bool _normalOver = false;

		private HeroDefeatedStatus _status;

		private HeroDefeatedStatus status
		{
			get { return _status; }
			set
			{
				if(_status == value)
				{
					return;
				}
				_currentDelay = 0;
				_status = value;

				Hero hero = (Hero)unit;
				if(_status == HeroDefeatedStatus.Prepare)
				{
					hero.track = HeroTrack.FlyFloat;
					// Prepare lasts 104/60 seconds, about 1.73 s, before moving on to Anime.
					_delay = 104.0f / 60.0f;
				}else if(_status == HeroDefeatedStatus.Anime)
				{
					// The value returned by setTrack is used as the length of the Anime phase.
					_delay = hero.setTrack(HeroDefeatedAnimate);
				}else if(_status == HeroDefeatedStatus.Over)
				{
					hero.setTrack(HeroTrack.FlyFloat, false, false);
					_normalOver = true;
				}
			}
		}

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);

			Hero hero = (Hero)this.unit;
			hero.invincibleCount += 1;
			hero.staticCount += 1;
			hero.status = HeroStatus.Defeated;
			hero.presolveContactEnemyCount += 1;
			hero.presolveMonsterContactBossCount += 1;

			BattleNode battleNode = this.battleNode;
			battleNode.commandManager.cleanupAllCommand();

			skillBox.updateSkillBoxOption(SkillBoxOption.HideHeroSkill | SkillBoxOption.DisableAttack | SkillBoxOption.DisableItem | SkillBoxOption.DisableHeroSkill | SkillBoxOption.HideHeroSkill);

			noticeCenter.Post(HeroDefeatedBeginNotification);
			// Start goes straight to Anime rather than through Prepare.
			status = HeroDefeatedStatus.Anime;
		}

		public override void update (float dt)
		{
			base.update (dt);

			if(_status == HeroDefeatedStatus.Prepare)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					status = HeroDefeatedStatus.Anime;
				}
			}else if(_status == HeroDefeatedStatus.Anime)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					status = HeroDefeatedStatus.Over;
				}
			}
		}

		public override void stop ()
		{
			skillBox.updateSkillBoxOption(SkillBoxOption.ShowHeroSkill | SkillBoxOption.EnableAttack | SkillBoxOption.EnableItem | SkillBoxOption.EnableHeroSkill | SkillBoxOption.ShowHeroSkill);

			Hero hero = (Hero)this.unit;
			hero.invincibleCount -= 1;
			hero.staticCount -= 1;
			hero.status = HeroStatus.Normal;
			hero.presolveContactEnemyCount -= 1;
			hero.presolveMonsterContactBossCount -= 1;

			base.stop ();
		}

		public override bool isDone ()
		{
			return _normalOver;
		}
	}
}
