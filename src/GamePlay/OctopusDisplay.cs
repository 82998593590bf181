/*
 * Makes an octopus monster keep spawning bubble effects on three independent timers. startWithUnit
 * picks the effect skeleton from the monster's quality type and registers the three timers only
 * when that type is "space" or "life". update advances each timer and spawns a bubble when it
 * expires. isDone always returns false, so the display runs until stopped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// Per-bubble timer: seconds counted so far, the period, and the animation to play.
	/// </summary>
	class OctopusDisplayDelay {
		public float currentDelay;
		public float delay;
		public string animate;
	}
//	章鱼
	public class OctopusDisplay : SkillInterval
	{
		private string _spineKey;
		private List<OctopusDisplayDelay> _delays;

		public OctopusDisplay() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_delays = new List<OctopusDisplayDelay>();
		}
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			Monster monster = this.unit as Monster;

			if (monster.monsterData.qualityType != null) {
				if (monster.monsterData.qualityType == "space") {
					_spineKey = "eft_Monster2118_2";
				} else if (monster.monsterData.qualityType == "life") {
					_spineKey = "eft_Monster2118_3";
				}

				if (_spineKey != null) {
					OctopusDisplayDelay _tem1 = new OctopusDisplayDelay();
					// Each timer starts at 1.6666666 s, which already meets all three periods, so
					// every bubble fires on the first update. After that they repeat about every
					// 1.67, 1.13 and 0.57 s.
					_tem1.currentDelay = 1.6666666f;
					_tem1.delay = 1.6666666f;
					_tem1.animate = "pao1";
					_delays.Add(_tem1);

					OctopusDisplayDelay _tem2 = new OctopusDisplayDelay();
					_tem2.currentDelay = 1.6666666f;
					_tem2.delay = 1.1333333f;
					_tem2.animate = "pao2";
					_delays.Add(_tem2);

					OctopusDisplayDelay _tem3 = new OctopusDisplayDelay();
					_tem3.currentDelay = 1.6666666f;
					_tem3.delay = 0.56666666f;
					_tem3.animate = "pao3";
					_delays.Add(_tem3);
				}
			}
		}
		public override void update(float dt)
		{
			//开始计算时间
			foreach (OctopusDisplayDelay item in _delays) {
				
				float delay = item.delay;
				float currentDelay = item.currentDelay;
				currentDelay += dt;
				if (currentDelay >= delay) {
					createPao(item);
					// The counter restarts at zero rather than keeping the overshoot, so each
					// period stretches by up to one frame.
					currentDelay = 0;
				}

				item.currentDelay = currentDelay;
			}
		}
//触发动画
		private void createPao(OctopusDisplayDelay animateData) {
			Monster monster = this.unit as Monster;
			string animate = animateData.animate;

			Spine.Unity.SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey(_spineKey, false);
			// The bubble is added to the monster's parent one z level above the monster and is
			// placed once at the "pao" bone, so it does not move with the monster afterward.
			monster.node.parent.addChild(sa, monster.node.zOrder+1);

			sa.position = monster.sa.getBonePosition(monster.node.parent, "pao");
			sa.runRemoveActionByAnimation(animate);
		}

		public override bool isDone()
		{
			return false;
        }
	}
}
