/*
 * Runs a timed attack loop inside the Stay phase. Each round spawns a ninja rat animation aimed at
 * a boss target, waits _attackDelay, deals damage, then waits out the rest of _interval. A private
 * status with its own entry actions drives the rounds, and every status change resets the shared
 * _currentDelay. After the last round, or once the target is gone, the skill waits for every
 * spawned node to flag itself for deletion before entering Over. stop detaches any nodes still
 * alive.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class BuffSkill2 : BuffSkill
	{
		private float _currentDelay;
		private float _delay;
		private float _attackDelay;
		private int _currentCount;
		private int _count;
		private float _interval;
		private ExtendList<NinjaRatNode> _nodes;
		private Unit targetUnit;
		private BuffSkill2Status _status;
		
		private BuffSkill2Status status
		{
			get
			{
				return _status;
			}
			set
			{
				if (_status == value)
				{
					return;
				}
				_status = value;
				_currentDelay = 0;
				if (_status == BuffSkill2Status.AttackPrepare)
				{
					playAttackPrepareAction();
					
				}
				else if (_status == BuffSkill2Status.Attack)
				{
					playAttackAction();
				}
			}
		}
		
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			
			_attackDelay = 0.1f;
			_interval = 0.2f;
			// Read from the initialize parameters rather than _config. The round counter is
			// checked only after it is incremented, so at least one round runs even when count is
			// 0.
			_count = DictionaryConvert.intValue(parameters, "count");
			_nodes = new ExtendList<NinjaRatNode>();
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
		}
		
		protected override void updateSkillStay(float dt)
		{
			base.updateSkillStay(dt);
			
			updateTargetUnit();
			
			if (_status == BuffSkill2Status.AttackPrepare)
			{
				updateAttack(dt);
				_currentDelay += dt;
				if (_currentDelay >= _attackDelay)
				{
					status = BuffSkill2Status.Attack;
				}
			}
			else if (_status == BuffSkill2Status.Attack)
			{
				updateAttack(dt);
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					_currentCount++;
					if (_currentCount >= _count)
					{
						status = BuffSkill2Status.AttackOver;
					}
					else
					{
						status = BuffSkill2Status.AttackPrepare;
					}
				}
			}
			else if (_status == BuffSkill2Status.AttackOver)
			{
				updateAttack(dt);
				if (_nodes.Count == 0)
				{
					skillStatus = BuffSkillStatus.Over;
				}
			}
		}
		
		public override void stop()
		{
			foreach (NinjaRatNode node in _nodes.ToArray)
			{
				node.removeFromParent();
			}
			_nodes.Clear();
			
			base.stop();
		}
		
		protected override void playSkillStayAction()
		{
			base.playSkillStayAction();
			
			status = BuffSkill2Status.AttackPrepare;
		}
		
		private void playAttackPrepareAction()
		{
			// The target is chosen only on the first round and reused by later rounds until
			// updateTargetUnit clears it.
			if (_currentCount == 0)
			{
				SkillTarget skillTarget = SkillTarget.getSkillTarget(SkillTarget.TargetHighHPBoss);
				skillTarget.dataSource = this;
				targetUnit = skillTarget.getFirstTarget();
			}
			if (!checkTargetUnit())
			{
				status = BuffSkill2Status.AttackOver;
				return;
			}
			// Cycles the animation track through suffixes 2 to 6: round 0 uses petmode_atk1_2,
			// round 4 uses petmode_atk1_6, and round 5 wraps back to petmode_atk1_2.
			string track = "petmode_atk1_" + (_currentCount % 5 + 2);
			NinjaRatNode node = cacheMgr.getSkeletonAnimationForKey<NinjaRatNode>("Monster2002", "NinjaRatNode", false);
			unit.baseNode.getChild(ShowTag.BattleForeBossAnimateNode, false).addChild(node,Floor.TenthFloor);
			node.targetUnit = targetUnit;
			node.start(track);
			_nodes.Add(node);
		}
		
		private void playAttackAction()
		{
			soundManager.addSound("MonsterCounterNinjaRatAttack");
			if (checkTargetUnit())
			{
				triggerTargetDamage(targetUnit);
				string key = "ratContact" + (IntConvert.toWDRandomIndex(2) + 1);
				targetUnit.triggerSkillEffectDisplay(key);
			}
			// The Attack phase lasts _interval minus _attackDelay, 0.2 - 0.1 = 0.1 seconds, so
			// each round spans 0.2 seconds in total.
			_delay = _interval - _attackDelay;
		}
		
		private void updateAttack(float dt)
		{
			bool result = false;
			foreach (NinjaRatNode node in _nodes.ToArray)
			{
				if (node.deleteLater)
				{
					node.removeFromParent();
					result = true;
				}
			}
			if (result)
			{
				_nodes.RemoveAll((NinjaRatNode x) => x.deleteLater);
			}
		}
		
		private void updateTargetUnit()
		{
			if (targetUnit == null)
			{
				return;
			}
			if (!targetUnit.waitingDelete)
			{
				return;
			}
			targetUnit = null;
			foreach (NinjaRatNode node in _nodes.ToArray)
			{
				node.targetUnit = null;
			}
		}
		
		private bool checkTargetUnit()
		{
			return targetUnit != null && !targetUnit.waitingDelete;
		}
	}
}
