/*
 * Handles the hero failing a stage. Start locks the hero with the invincible, static and contact
 * counters, marks it WillBlack, clears commands, disables the skill box, posts the begin
 * notification and plays the Fail animation. How long it then waits depends on the stage. A Guide
 * stage first clears most resources and attracts the rest, then waits for the animation and for
 * the resources to run out. A gold king event waits until all bosses are gone, and any other stage
 * waits for the animation. stop posts the fail notification and stops the game.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class HeroFail : SkillInterval
	{
		public static string HeroFailBeginNotification = "HeroFailBeginNotification";
		public static string HeroFailNotification = "HeroFailNotification";
		public static string HeroFailAnimate = "Fail";

		private float _currentDelay = 0;
		private float _delay;
		private bool _normalOver = false;

		/// <summary>
		/// True only when the stage type is Event and the subtype is King.
		/// </summary>
		private bool _goldKing;

		private HeroFailStatus _status;

		private string stageType;

		private HeroFailStatus status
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
				if(_status == HeroFailStatus.Anime)
				{
					_delay = hero.setTrack(HeroFailAnimate);
				}else if(_status == HeroFailStatus.Over)
				{
					hero.track = HeroTrack.FlyFloat;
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
			hero.status = HeroStatus.WillBlack;
			hero.presolveContactEnemyCount += 1;
			hero.presolveMonsterContactBossCount += 1;

			BattleNode battleNode = this.battleNode;
			battleNode.commandManager.cleanupAllCommand();

			skillBox.updateSkillBoxOption(SkillBoxOption.HideHeroSkill | SkillBoxOption.DisableAttack | SkillBoxOption.DisableItem | SkillBoxOption.DisableHeroSkill | SkillBoxOption.HideHeroSkill);

			noticeCenter.Post(HeroFailBeginNotification);

			BattleData battleData = this.battleData;
			this.stageType = battleData.stageData.stageType;
			_goldKing = StringConvert.equals(battleData.stageData.stageType, StageType.Event) && StringConvert.equals(battleData.stageData.stageSubType, StageSubType.King);

			if(StringConvert.equals(stageType, StageType.Guide))
			{
				// In a Guide stage, every resource except gold coins and energy is deleted now.
				// The rest are pulled in with an unlimited range for both kinds.
				List<Unit> resources = this.unit.baseNode.unitMgr.getUnits(UnitGroup.Resource);
				foreach(Unit item in resources)
				{
					if(item is GoldCoin)
					{
						continue;
					}

					if(item is Energy)
					{
						continue;
					}

					item.deleteLater = true;
					item.deleteNow();
				}
				resources.RemoveAll(x=>x.deleteLater);

				var parameters = new Dictionary<string, object>();
				parameters["range"] = new Dictionary<string, object>{
					{"resource", float.MaxValue},
					{"energy", float.MaxValue}
				};
				parameters["type"] = AttractType.Resource | AttractType.Energy;

				hero.triggerAttract(parameters);
			}

			status = HeroFailStatus.Anime;
		}

		public override void update (float dt)
		{
			base.update (dt);

			if(_status == HeroFailStatus.Anime)
			{
				if(StringConvert.equals(stageType, StageType.Guide))
				{
					_currentDelay += dt;
					// After the animation, the hero is set to FlyFloat each frame until the
					// resource group is empty; only then is Over reached.
					if(_currentDelay >= _delay)
					{
						Hero hero = (Hero)unit;
						hero.setTrack(HeroTrack.FlyFloat, false, false);

						List<Unit> resources = unit.baseNode.unitMgr.getUnits(UnitGroup.Resource);
						if(resources.Count == 0)
						{
							status = HeroFailStatus.Over;
						}
					}
				}else if(_goldKing)
				{
					_currentDelay += dt;
					if(_currentDelay >= _delay)
					{
						Hero hero = (Hero)unit;
						hero.setTrack(HeroTrack.FlyFloat, false, false);
					}

					// The boss check runs every frame whatever the animation timer shows, so Over
					// can come before the Fail animation ends.
					List<Unit> bosses = unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
					if(bosses.Count == 0)
					{
						status = HeroFailStatus.Over;
					}
				}
				else
				{
					_currentDelay += dt;
					if(_currentDelay >= _delay)
					{
						status = HeroFailStatus.Over;
					}
				}
			}
		}

		public override void stop ()
		{
			Hero hero = (Hero)this.unit;
			hero.invincibleCount -= 1;
			hero.staticCount -= 1;

			noticeCenter.Post(HeroFailNotification);

			BattleNode battleNode = this.battleNode;
			// The game is stopped only after the fail notification has been posted.
			battleNode.stopGameNow();

			base.stop ();
		}

		public override bool isDone ()
		{
			return _normalOver;
		}
	}
}
