/*
 * Sets up the PVP reward effect by giving GoalReward its own icon, animation and bone names. On
 * start, it puts the "userName" config entry on the head icon (null when absent) and lays the icon
 * out once with a zero-time score update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using QuavoLin;
using DG.Tweening;

namespace GamePlay
{
	public class PVPGoalReward : GoalReward
	{
		public PVPGoalReward(Dictionary<string, System.Object> parameters) : base(parameters)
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
			get { return "DayScoreGoalShowIcon"; }
		}
		/**
		 * 站立动画
		 */
		protected override string stayAnimate
		{
			get { return "ui3"; }
		}
		/**
		 * 图标骨头名称
		 */
		protected override string iconBone
		{
			get { return "C1"; }
		}
		/**
		 * 图标骨头名称1
		 */
		protected override string iconBone1
		{
			get { return "bone6"; }
		}
		/**
		 * 图标骨头名称2
		 */
		protected override string iconBone2
		{
			get { return "bone7"; }
		}
		/**
		 * 碰撞前景动画
		 */
		protected override string collisionForeAnimate
		{
			get { return "ui1"; }
		}
		/**
		 * 碰撞背景动画
		 */
		protected override string collisionBackAnimate
		{
			get { return "ui4"; }
		}
	}
}
