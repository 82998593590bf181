/*
 * Base trigger for battle goals. start subscribes to the battle's wave-completion notice. Each
 * frame, update runs the subclass check, but only while the status is Check and the trigger isn't
 * paused. trigger posts a show notice naming the class to display. Wave notices pause the trigger
 * when the last batch begins and resume it at batch zero. start and trigger need baseNode to be a
 * BattleNode, and stop removes this object's registrations and drops baseNode.
 */
namespace GamePlay
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using DG.Tweening;
	using QuavoLin;

	public class GoalTrigger
	{
		protected Dictionary<string, System.Object> _config;
		protected Dictionary<string, System.Object> _showUserInfo;
		protected float _scoreRate;

		private GoalTriggerStatus _status;
		public BaseNode baseNode;
		private bool _isPause;

		public GoalTrigger()
		{
			_showUserInfo = new Dictionary<string, object>();

			// Runs from the constructor, so a subclass override executes before the subclass
			// constructor body; PVPGoalTrigger loads its config here.
			initialize();
		}

		/**
		 * 类名 
		 */
		protected virtual string name
		{
			get { return null; }
		}
		/**
		 * 显示类名
		 */
		protected virtual string showClass
		{
			get { return "GoalShow"; }
		}

		/**
		 * 状态
		 */
		public GoalTriggerStatus status
		{
			get { return _status; }
			set
			{
				_status = value;
			}
		}

		/**
		 * 初始化
		 */
		protected virtual void initialize()
		{

		}

		/**
		 * 开始
		 */
		public virtual void start()
		{
			status = GoalTriggerStatus.None;

			BattleNode node = (BattleNode)baseNode;
			node.noticeCenter.Register(GamePlayNoticeDefine.BattleCompleteUpdateWaveNotification, this, (QuavoLin.NotificationCenter.NotificationMessage msg) => {
				completeUpdateWave(msg);
			});
		}

		/**
		 * 更新
		 */
		public virtual void update(float dt)
		{
			if (_isPause)
			{
				return;
			}

			if (status == GoalTriggerStatus.Check)
			{
				updateCheck(dt);
			}
		}

		/**
		 * 更新检查状态
		 */
		protected virtual void updateCheck(float dt)
		{

		}

		/**
		 * 触发
		 */
		public virtual void trigger()
		{
			// Tells the receiver which show class to build for this goal.
			_showUserInfo["showClass"] = showClass;

			BattleNode node = (BattleNode)baseNode;
			node.noticeCenter.Post(GoalRule.GoalRuleShowNotification, null, _showUserInfo.copy(), false);
		}

		/**
		 * 结束
		 */
		public virtual void stop()
		{
			BattleNode node = (BattleNode)baseNode;
			node.noticeCenter.RemoveRegister(this);

			baseNode = null;
		}

		/**
		 * 完成更新波回调
		 */
		protected virtual void completeUpdateWave(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			RoomInfo roomInfo = msg.UserInfo as RoomInfo;

			BattleData battleData = (BattleData)baseNode.baseData;

			// The rate is looked up from the boss team data at the current battle time's integer
			// value.
			float scoreRate = battleData.bossTeamData.getEnemyScoreRate(battleData.timeObj.intValue);
			_scoreRate = scoreRate;

			int currBatch = roomInfo.currBatch;
			int currMaxBatch = roomInfo.currMaxBatch;
			// Example: with currMaxBatch 5, batch 4 gives 4 + 1 == 5, so the trigger pauses for
			// the last batch; it resumes only when a later notice reports batch 0.
			if (currMaxBatch == currBatch + 1)
			{
				pause();
			}
			else if (currBatch == 0)
			{
				resume();
			}
		}

		/**
		 * 暂停
		 */
		protected virtual void pause()
		{
			_isPause = true;
		}

		/**
		 * 继续
		 */
		protected virtual void resume()
		{
			_isPause = false;
		}
	}
}
