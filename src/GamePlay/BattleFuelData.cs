/*
 * Keeps the stage's fuel settings and awards fuelScore to the battle statistics once per delay
 * interval. Two counters act as stacked pause requests: speedRate drops to 0 while any speed
 * request is open, and score awards stop while the score counter is not zero. init must run before
 * updateScore because updateScore reaches the statistics manager through battleData.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay {
	public class BattleFuelData {
		private BattleData battleData;
		private int _speedRateCount;
		/// <summary>
		/// Recomputes only when the value changes: any count above zero gives speedRate 0, and zero
		/// or a negative count gives 1.
		/// </summary>
		private int speedRateCount {
			get {return _speedRateCount;}
			set {
				if (_speedRateCount == value) {
					return;
				}
				_speedRateCount = value;
				speedRate = _speedRateCount > 0 ? 0 : 1;
			}
		}
		public float speedRate {get; private set;}
		private int _scoreCount;
		/// <summary>
		/// Score awards resume only at exactly zero, so an unmatched decrease to -1 also stops
		/// them.
		/// </summary>
		private int scoreCount {
			get {return _scoreCount;}
			set {
				if (_scoreCount == value) {
					return;
				}
				_scoreCount = value;
				isUpdateScore = _scoreCount == 0;
			}
		}

		public int fuelScore {get ; private set;}
		public float fuelSpeed {get; private set;}
		public float reduceFuel {get; private set;}

		private bool isUpdateScore = true;
		private float _delay = 1.0f;
		/// <summary>
		/// Each set also scales the current fuelScore and rounds it up, e.g. score 10 with delay
		/// 1.5 becomes 15, and a second set compounds on that.
		/// </summary>
		public float delay {
			set {
				_delay = value;
				fuelScore = Mathf.CeilToInt(_delay * fuelScore);
			}
		}
		private float _currentDelay;

		public BattleFuelData()
		{

		}

		public void init(BattleData battleData, Dictionary<string, object> fuelObj)
		{
			// The backing fields are written directly, so the setters' change checks do not skip
			// the reset.
			_speedRateCount = 0;
			speedRate = 1;
			_scoreCount = 0;
			isUpdateScore = true;
			_currentDelay = 0;
			_delay = 1.0f;
			this.battleData = battleData;
			fuelSpeed = fuelObj.floatValue("speed", 1.0f);
			reduceFuel = fuelObj.floatValue("reduce", 1.0f);
			fuelScore = fuelObj.intValue("score", 0);
		}

		public void increaseSpeedRate()
		{
			speedRateCount++;
		}

		public void decreaseSpeedRate()
		{
			speedRateCount--;
		}

		public void increaseScore()
		{
			scoreCount++;
		}

		public void decreaseScore()
		{
			scoreCount--;
		}

		/// <summary>
		/// Overshoot is discarded when the timer resets, e.g. with a delay of 1 and frames of 0.4
		/// the award fires when the timer reaches 1.2 and it restarts at 0.
		/// </summary>
		public void updateScore(float dt)
		{
			if (fuelScore == 0) {
				return;
			}
			if (!isUpdateScore) {
				return;
			}
			_currentDelay += dt;
			if (_currentDelay < _delay) {
				return;
			}
			_currentDelay = 0;
			BattleNode node = (BattleNode)battleData.baseScene.baseNode;
			node.statMgr.StatGetScore(fuelScore);
		}

		public void cleanup()
		{
			battleData = null;
		}
	}
}
