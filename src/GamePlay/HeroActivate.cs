/*
 * Adds battle start handling to the hero entrance animation. At start it blocks stopping the game
 * and updates the score from the hero's data. At stop it begins the battle, posts the battle-begin
 * notice, turns on time recording, allows charging again, starts the hero skill box, allows
 * stopping, and shows the body display before the base cleanup.
 */
using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// 玩家登场.
	/// </summary>
	public class HeroActivate : HeroActivateAnimation
	{
		#region implemented abstract members of Skill
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			
			BattleUI battleUI = this.battleUI;
			battleUI.canStopGame.result = false;
			Hero hero = (Hero)this.unit;
			
			statMgr.updateScoreByHeroData(hero.data);
		}
		
		public override void stop()
		{
			BattleNode battle = this.battleNode;
			battle.battleBegin();
			noticeCenter.Post(GamePlayNoticeDefine.HeroBattleBeginNotification);
			BattleData data = this.battleData;
			
			data.timeObj.record = true;
			
			Hero hero = (Hero)unit;
			hero.data.disableCharge = false;
			BattleUI battleUI = this.battleUI;
			SkillBox attackUI = battleUI.skillBox;
			attackUI.heroSkillBox.start();
			battleUI.canStopGame.result = true;
			hero.triggerShowBodyDisplay();
			
			base.stop();
		}

		#endregion
	}
}
