/*
 * Plays a boss's attack cycle as timed, detached copies of the boss's Spine skeleton. initialize
 * turns each "animation" entry into a display object, and startWithUnit takes the cycle length
 * from the boss for the current track. update then spawns each entry once when the cycle clock
 * passes its delay. When the clock reaches the cycle length it clears every flag so the entries
 * play again. stop empties the list, so later updates return at once.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using QuavoLin;

namespace GamePlay
{
	public class TangoAtkDisplay : BossTrackDisplay
	{
		// } ===================== property =====================

		private float _currentDelay;
		/// <summary>
		/// Length of one attack cycle; the clock in _currentDelay wraps back to zero when it
		/// reaches this.
		/// </summary>
		private float _delay;
		/// <summary>
		/// One entry per "animation" item; each carries its delay, its animation names and a
		/// display flag that stops it spawning twice in one cycle.
		/// </summary>
		private List<TangoAtkDisplayObject> _trackInfos;

		// } ===================== method =====================

		public TangoAtkDisplay() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);

			_trackInfos = new List<TangoAtkDisplayObject>();
			List<object> infos = DictionaryConvert.listValue(parameters, "animation");
			foreach (object entry in infos)
			{
				Dictionary<string, object> info = (Dictionary<string, object>)entry;
				_trackInfos.Add(new TangoAtkDisplayObject(info));
			}
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			Boss boss = (Boss)(object)this.unit;
			// 开始攻击
			_delay = boss.getTrackAnimateDelay(_track);
		}
		
		public override void update (float dt)
		{
			base.update(dt);

			if (_trackInfos.Count == 0)
			{
				return;
			}

			_currentDelay += dt;

			// 出现动画
			foreach (TangoAtkDisplayObject trackInfo in _trackInfos)
			{
				if (trackInfo.display)
				{
					continue;
				}

				// For example, entries at 0.2 and 0.5 in a 1.0 cycle spawn at 0.2 and 0.5, and
				// then both replay after the reset at 1.0.
				if (_currentDelay >= trackInfo.delay)
				{
					createSkeletonAnimation(trackInfo);
					trackInfo.display = true;
				}
			}

			// 攻击结束
			if (_currentDelay >= _delay)
			{
				// Setting the clock to zero instead of subtracting drops any overshoot past the
				// cycle length.
				_currentDelay = 0f;
				foreach (TangoAtkDisplayObject trackInfo in _trackInfos)
				{
					trackInfo.display = false;
				}
			}
		}

		public override void stop()
		{
			_trackInfos.Clear();

			base.stop();
		}

		private void createSkeletonAnimation(TangoAtkDisplayObject trackInfo)
		{
			Boss boss = (Boss)(object)unit;
			// 创建技能对象
			SkeletonDataAsset sda = cacheMgr.getSkeletonDataAssetForKey(boss.spineKey);

			Vector3 position = boss.position;
			Vector3 pos = boss.sa.position;

			foreach (string key in trackInfo.animationNames)
			{
				// Each animation name gets its own node beside the boss node, at the boss's
				// z-order and with its scale, rotation and position. The inner skeleton copies
				// boss.sa's transform, so the copy lines up with the boss.
				CCNode node = CCNode.node("Node");
				boss.node.parent.addChild(node, boss.node.zOrder);
				node.scaleX = boss.node.scaleX;
				node.scaleY = boss.node.scaleY;
				node.rotation = boss.node.rotation;
				node.position = position;

				SkeletonAnimation sa = SkeletonAnimation_Init.getSkeletonAnimation(sda, boss.spineKey);
				node.addChild(sa);
				sa.position = pos;
				sa.scaleX = boss.sa.scaleX;
				sa.scaleY = boss.sa.scaleY;
				sa.rotation = boss.sa.rotation;
				sa.position = pos;
				// 开始攻击
				TrackEntry te = sa.setAnimationForTrack(0, key, false);
				// The node removes itself once the one-shot animation on track 0 has run for its
				// full duration.
				node.runRemoveAction(te.Animation.Duration);
			}
		}
	}
}
