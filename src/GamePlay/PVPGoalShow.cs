/*
 * Sets up the PVP goal show by giving GoalShow its own icon, animation and bone names, and names
 * PVPGoalReward as its reward class. On start, it puts the "userName" config entry on the head
 * icon and runs one zero-time score update. Empty pause and resume overrides make those calls do
 * nothing for this show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using QuavoLin;
using DG.Tweening;

namespace GamePlay
{
	public class PVPGoalShow : GoalShow
	{
		public PVPGoalShow(Dictionary<string, System.Object> parameters) : base(parameters)
		{

		}

		public override void start()
		{
			base.start();

			_iconNode.userName = _config.stringValue("userName", null);
			updateScore(0f);
		}

		/**
		 * 图标名称
		 */
		protected override string iconName 
		{
			get { return "PVPGoalShowIcon"; }
		}
		/**
		 * 奖励类名
		 */
		protected override string rewardClass 
		{
			get { return "PVPGoalReward"; }
		}
		/**
		 * 准备动画
		 */
		protected override string prepareAnimate
		{
			get { return "ui13"; }
		}
		/**
		 * 停留动画
		 */
		protected override string stayAnimate
		{
			get { return "ui14"; }
		}
		/**
		 * 结束动画
		 */
		protected override string overAnimate
		{
			get { return "ui15"; }
		}
		/**
		 * 图标骨头名称
		 */
		protected override string iconBone
		{
			get { return "F1"; }
		}
		/**
		 * 图标骨头名称1
		 */
		protected override string iconBone1
		{
			get { return "bone14"; }
		}
		/**
		 * 图标骨头名称2
		 */
		protected override string iconBone2
		{
			get { return "bone15"; }
		}
		/**
		 * 分数骨头名称
		 */
		protected override string scoreBone
		{
			get { return "F4"; }
		}

		/**
		 * 暂停
		 */
		protected override void pause()
		{
		}

		/**
		 * 继续
		 */
		protected override void resume()
		{
		}
	}
}
