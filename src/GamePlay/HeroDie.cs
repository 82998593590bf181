/*
 * Runs the hero's death sequence as a set of timed phases. Start locks the hero with the static,
 * invincible and contact counters and the Dying status. It also clears commands, disables the
 * skill box, stops the initiative skill and attraction, posts the begin notification and enters
 * Prepare, which removes the hero display. Animate plays the Die track and spawns explosions at
 * the times in _boomTimes. The other phases bring in a ship that dashes away, add an effect chosen
 * by ship at the ship's bone, make bosses suicide and clear bullets and resources. stop undoes the
 * counters, unbinds the skill box, posts the hero-change notification and marks the hero for
 * deletion.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class HeroDie : SkillInterval
	{
		public static string HeroDieBeginNotification = "HeroDieBeginNotification";
		public static string HeroDieAnimate = "Die";
		public static string HeroDie2Animate = "Die2";
		public static string HeroDie3Animate = "Die3";

		private float _currentDelay = 0;
		private float _prepareTime;
		private float _animateTime;
		/// <summary>
		/// Offsets in seconds from the start of Animate at which an explosion is spawned. Entries
		/// are removed as they fire, so initialize must refill the list before each run.
		/// </summary>
		private List<float> _boomTimes;
		private bool _normalOver = false;
		private float _delay;
		private Spine.Unity.SkeletonAnimation _shipSa;

		private HeroDieStatus _status;

		private HeroDieStatus status
		{
			get { return _status; }
			set
			{
				if(_status == value)
				{
					return;
				}
				_status = value;
				_currentDelay = 0;

				Hero hero = (Hero)unit;
				if(_status == HeroDieStatus.Prepare)
				{
					hero.removeHeroDisplay();
				}else if(_status == HeroDieStatus.Animate)
				{
					_animateTime = hero.setTrack(HeroDieAnimate);
				}else if(_status == HeroDieStatus.Animate1)
				{
					BattleData battleData = (BattleData)hero.baseNode.baseData;

					Spine.Unity.SkeletonAnimation shipSa = cacheMgr.getSkeletonAnimationForKey(battleData.shipTeamData.shipSpineKey);
					hero.parent.addChild(shipSa, hero.node.zOrder+1);
					shipSa.position = hero.position;

					float shipAnimateTime = shipSa.runRemoveActionByAnimation("dash_leave");
					// _delay keeps the longer of the hero's die animation and the ship's leave
					// animation. It is used later to size the Animate3 phase.
					_delay = Mathf.Max(_animateTime, shipAnimateTime);

					_shipSa = shipSa;

					_animateTime = 40f/60f;
				}else if(_status == HeroDieStatus.Animate2)
				{
					Spine.Unity.SkeletonAnimation eft17 = cacheMgr.getSkeletonAnimationForKey("eft_ui_17");
					hero.parent.addChild(eft17, hero.node.zOrder+2);
					Spine.Bone eftBone = _shipSa.Skeleton.FindBone("eft");
					// The effect is placed at the ship's "eft" bone by converting the bone from
					// ship space to world space, then into the effect parent's space.
					eft17.position = eft17.parent.convertToNodeSpace(_shipSa.convertToWorldSpace(eftBone.WorldX, eftBone.WorldY));

					BattleData battleData = (BattleData)hero.baseNode.baseData;
					// Ship ids above 4 share one animation: id 2 gives "ui2", while id 7 gives
					// "ui4".
					string animateKey = "ui" + Mathf.Min(battleData.shipTeamData.shipId, 4);
					eft17.runRemoveActionByAnimation(animateKey, 40f/60f, true);

					// The ship reference is dropped once the effect has its position; only this
					// phase reads it.
					_shipSa = null;

					_animateTime = 1;
				}
				else if(_status == HeroDieStatus.Animate3)
				{
					List<Unit> bosses = unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
					// The foreach cast requires every unit in the Boss group to be a Boss;
					// otherwise an InvalidCastException is thrown.
					foreach(Boss boss in bosses)
					{
						boss.suicide();
					}

					unit.baseNode.unitMgr.deleteUnits(UnitGroup.Bullet);
					unit.baseNode.unitMgr.deleteUnits(UnitGroup.Resource);

					// Animate3 lasts what remains of _delay after 100/60 seconds, never less than
					// zero: a _delay of 2.5 gives about 0.83 s, and a _delay of 1.0 gives 0.
					_animateTime = Mathf.Max(_delay - 100f/60f, 0);
				}
				else if(_status == HeroDieStatus.Over)
				{
					// A zero wait means the next update in Over sets _normalOver.
					_animateTime = 0;
				}
			}
		}

		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);

			_boomTimes = new List<float>{2f/60f, 14f/60f, 50f/60f};
		}

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);

			Hero hero = (Hero)this.unit;
			hero.staticCount += 1;
			hero.invincibleCount += 1;
			hero.status = HeroStatus.Dying;
			hero.presolveContactEnemyCount += 1;
			hero.presolveMonsterContactBossCount += 1;

			BattleNode battleNode = this.battleNode;
			battleNode.commandManager.cleanupAllCommand();

			BattleUI battleUI = (BattleUI)battleNode.baseUI;
			battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.HideHeroSkill | SkillBoxOption.DisableAttack | SkillBoxOption.DisableItem);
			battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.DisableHeroSkill);

			hero.stopInitiativeSkill();
			hero.triggerAttract(new Dictionary<string, object>{{"type", AttractType.None}});

			noticeCenter.Post(HeroDieBeginNotification, this.unit);
			status = HeroDieStatus.Prepare;
		}

		public override void stop ()
		{
			Hero hero = (Hero)this.unit;
			hero.data.disableCharge = true;
			hero.staticCount -= 1;
			hero.invincibleCount -= 1;
			hero.presolveContactEnemyCount -= 1;
			hero.presolveMonsterContactBossCount -= 1;
			hero.triggerRemoveMonsters();

			BattleNode battleNode = this.battleNode;
			BattleUI battleUI = (BattleUI)battleNode.baseUI;
			battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.ShowHeroSkill | SkillBoxOption.EnableAttack | SkillBoxOption.EnableItem);
			battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.EnableHeroSkill);

			// Clearing both fields leaves the skill box with no hero and no listener.
			battleUI.skillBox.listener = null;

			battleUI.skillBox.hero = null;

			//触发获得下一艘船的获得船只规则
			noticeCenter.Post(ChangeHeroRule.ChangeNotification);

			// The hero is only flagged deleteLater here, and its status is left as Dying.
			hero.deleteLater = true;

			base.stop ();
		}

		public override void update (float dt)
		{
			base.update (dt);

			if(_status == HeroDieStatus.Prepare)
			{
				_currentDelay += dt;
				// Prepare ends once _currentDelay reaches _prepareTime.
				if(_currentDelay >= _prepareTime)
				{
					status = HeroDieStatus.Animate;
				}
			}else if(_status == HeroDieStatus.Animate)
			{
				_currentDelay += dt;
				// The decrement and increment cancel, so index stays at 0. Each due time fires a
				// boom and is removed, and the next time slides to the front. The loop stops at
				// the first time not yet reached or when the list is empty; at _currentDelay 0.3,
				// the 2/60 and 14/60 entries fire and 50/60 stays.
				for(int index=0; index<_boomTimes.Count; index--, index++)
				{
					float time = _boomTimes[index];
					if(_currentDelay < time)
					{
						break;
					}

					createHeroDieBoom();
					_boomTimes.RemoveAt(index);
				}

				if(_currentDelay >= _animateTime)
				{
					// From Animate the sequence goes straight to Over.
					status = HeroDieStatus.Over;
				}
			}else if(_status == HeroDieStatus.Animate1)
			{
				_currentDelay += dt;
				if(_currentDelay >= _animateTime)
				{
					status = HeroDieStatus.Animate2;
				}
			}else if(_status == HeroDieStatus.Animate2)
			{
				_currentDelay += dt;
				if(_currentDelay >= _animateTime)
				{
					status = HeroDieStatus.Animate3;
				}
			}
			else if(_status == HeroDieStatus.Animate3)
			{
				_currentDelay += dt;
				if(_currentDelay >= _animateTime)
				{
					status = HeroDieStatus.Over;
				}
			}
			else if(_status == HeroDieStatus.Over)
			{
				_currentDelay += dt;
				if(_currentDelay >= _animateTime)
				{
					_normalOver = true;
				}
			}
		}

		private void createHeroDieBoom()
		{
			INode node = unit.baseNode.getChild(ShowTag.BattleForeSkeletonNode);
			Spine.Unity.SkeletonAnimation boom = cacheMgr.getSkeletonAnimationForKey("eft_boom_12");
			node.addChild(boom, Floor.EleventhFloor);

			Hero hero = (Hero)unit;
			Vector3 bonePosition = hero.sa.getBonePosition(node, "eft_3");
			boom.position = bonePosition;

			float boomDelay = boom.runRemoveActionByAnimation("boom1");
			// runRemoveActionByAnimation returns the animation length. When that length is zero,
			// the effect is removed at once instead of staying in the node.
			if(FloatConvert.isZero(boomDelay))
			{
				boom.removeFromParent();
			}
		}

		public override bool isDone ()
		{
			return _normalOver;
		}
	}
}
