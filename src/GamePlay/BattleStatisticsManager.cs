/*
 * Accumulates the results of a battle (score, gold, boss kills and team data) and packs them into
 * the dictionary that is uploaded at the end. StatisticsResourceObject keeps both the raw totals
 * and the rate-boosted totals of one resource. The manager keeps one of these for the whole battle
 * and a second one that counts only while the control state is Ship. Start must run after
 * construction to load the team addition and the battle id. StatGetScore, StatGetGold and
 * BattleUploadData need baseNode to be set because they cast its UI and data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class Statistics{
		public static string BattleTeamData = "BattleTeamData";
		public static string StatScoreDouble = "StatScoreDouble";
	}

    /// <summary>
    /// The origin fields sum the raw inputs and score and gold sum the boosted values. The monster
    /// values are the bonus part: updateScore(100) at rate 0.2 gives origin 100 and score 120, and
    /// with monterAddScore 30 this gives monsterScore 50 and totalScoreInt 150.
    /// </summary>
    public class StatisticsResourceObject
    {
        private float originScore;
        public float score;
        public float scoreRate;
        public float monterAddScore;

		public int totalScoreInt
		{
			get {
				return Mathf.CeilToInt (score + monterAddScore);
			}
		}
				
        public float monsterScore
        {
            get {
                return (score - originScore) + monterAddScore;
            }
        }

        private float originGold;
        public float gold { get ; private set; }
        public float goldRate;
        public float monsterAddGold;

        public int totalGoldInt
        {
            get {
                return Mathf.CeilToInt ((gold + monsterAddGold));
            }
        }
        public float monsterGold
        {
            get {
                return (gold - originGold) + monsterAddGold;
            }
        }

        /// <summary>
        /// The rate is read at each call, so a change to scoreRate affects only later scores.
        /// </summary>
        public void updateScore(float s)
        {
            originScore += s;
            score += s * (1 + scoreRate);
        }

        public void updateGold(float g)
        {
            originGold += g;
            gold += g * (1 + goldRate);
        }
    }

    public class BattleStatisticsManager
    {
        private Dictionary<string, object> _statData;

        public int statBattleId;
        public bool statBattleVictory { get ; private set; }
        private StatisticsResourceObject statResourceObject;
		private StatisticsResourceObject statShipResourceObject;
        public int statStageLevel;
        public int statStageWave;
        public int statBossDeathCount;

		public int statScoreInt
		{
			get {
				return statResourceObject.totalScoreInt;
			}
		}

		public int statGold
		{
			get {
				return statResourceObject.totalGoldInt;
			}
		}

		public TeamDataAdditionObject battleTeamAddition;
		public BaseNode baseNode;

        /// <summary>
        /// The team-data entry is seeded with an empty dictionary so GetStatData returns one even
        /// before Start.
        /// </summary>
        public BattleStatisticsManager()
        {
            _statData = new Dictionary<string, object>();
            statBattleId = 0;
            statBattleVictory = false;
            statResourceObject = new StatisticsResourceObject ();
            statShipResourceObject = new StatisticsResourceObject ();
			SetStatData (Statistics.BattleTeamData, new Dictionary<string, object>());
            statStageLevel = 0;
            statStageWave = 0;
            statBossDeathCount = 0;
        }

        /// <summary>
        /// The team's flat addGold goes only to the main object, and the ship object keeps a score
        /// rate of 0, so its score equals its raw total.
        /// </summary>
        public void Start()
        {
        	battleTeamAddition = DataHandler<BattlePrepareDataHandler, Dictionary<string, object>>.Instance.GetTeamDataAddition (DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType);
			Dictionary<string, object> teamData = DataHandler<BattlePrepareDataHandler, Dictionary<string, object>> .Instance.GetBattleUploadTeamData(DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType);
			SetStatData (Statistics.BattleTeamData, teamData);
            statBattleId = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.BattleId;
            statShipResourceObject.scoreRate = 0;
			statResourceObject.monsterAddGold = battleTeamAddition.addGold;
			statResourceObject.goldRate = battleTeamAddition.addGoldRate;
            statShipResourceObject.goldRate = battleTeamAddition.addGoldRate;
        }

        /// <summary>
        /// Flat additions accumulate across calls while the rate is overwritten, so two calls with
        /// addScore 10 give 20 but keep only the last rate.
        /// </summary>
        public void updateScoreByHeroData(HeroData heroData)
        {
            int value = 0;
            float rate = 0;
            value += heroData.eduHeroData.addScore;
            rate += heroData.eduHeroData.addScoreRate;
			Debug.Log ("heroData.eduHeroData.addScore:" + heroData.eduHeroData.addScore);
			Debug.Log ("heroData.eduHeroData.addScoreRate:" + heroData.eduHeroData.addScoreRate);
            if (heroData.monsterData != null) {
                value += heroData.monsterData.instanceData.addScore;
                rate += heroData.monsterData.instanceData.addScoreRate;
				Debug.Log ("heroData.monsterData.instanceData.addScore:" + heroData.monsterData.instanceData.addScore);
				Debug.Log ("heroData.monsterData.instanceData.addScoreRate:" + heroData.monsterData.instanceData.addScoreRate);
            }
            statResourceObject.monterAddScore += value;
            statResourceObject.scoreRate = rate;
        }

		public void SetStatData(string key, object value)
		{
			_statData [key] = value;
		}

		public object GetStatData(string key)
		{
			// A missing key yields the supplied default, null.
			return _statData.objectValue (key, null);
		}

        public void StatVictory(bool victory)
        {
            statBattleVictory = victory;
        }

        /// <summary>
        /// Zero returns at once with no animation; otherwise both rule multipliers apply before
        /// recording, and the multiplied value is returned.
        /// </summary>
        public float StatGetScore(float score)
        {
            if (score.isZero()) {
                return 0;
            }

			score *= MultiplyRule.scoreMultiply;
			score *= PhaseScoreRateRule.scoreMultiply;

			BattleUI battleUI = (BattleUI)baseNode.baseUI;
			battleUI.runPickupScoreAnimation ();

            statResourceObject.updateScore(score);
			BattleData battleData = (BattleData)baseNode.baseData;
			if (battleData.controlState == ChangeHeroRuleState.Ship) {
				statShipResourceObject.updateScore (score);
			}

            return score;
        }

        /// <summary>
        /// Gold gets no multipliers, and amounts of zero or less are ignored.
        /// </summary>
        public int StatGetGold(int gold)
        {
            if (gold <= 0) {
                return 0;
            }

			BattleUI battleUI = (BattleUI)baseNode.baseUI;
			battleUI.runPickupGoldAnimation ();
            
			statResourceObject.updateGold (gold);
			BattleData battleData = (BattleData)baseNode.baseData;
			if (battleData.controlState == ChangeHeroRuleState.Ship) {
				statShipResourceObject.updateGold (gold);
			}
			return gold;
        }

		// （打死Boss的数量）
		public void statBossDeath()
		{
			statBossDeathCount ++;
		}

        /// <summary>
        /// shipAddScore works out to the ship's originScore minus its monterAddScore, which is its
        /// raw score, since its rate stays 0 and its flat addition is never set here.
        /// </summary>
        public Dictionary<string, object> BattleUploadData()
        {
            string battleId = statBattleId.toString();
            bool victory = statBattleVictory;
            int gold = statGold;
            int score = statScoreInt;
			Dictionary<string, object> teamData = GetStatData(Statistics.BattleTeamData).toDictionary( null );
            var userData = new Dictionary<string, object> (){
                {"score", score},
                {"gold", gold},
                {"victory", victory},
                {"battleId", battleId},
				{"addition" , new Dictionary<string, object>(){
						{"addGold" , statResourceObject.monsterGold},
						{"addGoldRate" , statResourceObject.goldRate}
					}
				},
				{"battleTeam" , teamData},
				{"monsterAddScore" , statResourceObject.monsterScore},
				{"shipAddScore" , statShipResourceObject.score - statShipResourceObject.monsterScore},
				{"shipGetGold" , statShipResourceObject.totalGoldInt},
				{"killBossCount" , statBossDeathCount}
            };
			// 好友挑战Boss需要判断invited
			BattleData battleData = (BattleData)baseNode.baseData;

			// invited is true when the boss owner id from stage info (0 if missing) differs from
			// the current user id.
			bool isBossCheckMode = BattleData.CheckModeTypeOver(battleData.battleInput.Type);
			if ( isBossCheckMode )
			{
				int bossUserId = DataHandler<BattleDataHandler,Dictionary<string,object>>.Instance.stageInfoData.intValue("bossUserId",0);
				int userId = DataHandler<UserDataHandler,Dictionary<string,object>>.Instance.GetUserId();
				bool invited = bossUserId != userId;
				userData.Add("invited",invited);
			}
			return userData;
     }

    }
}
