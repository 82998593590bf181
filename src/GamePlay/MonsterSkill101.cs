/*
 * Runs the witch skill as repeated slashes drawn by a separate skeleton. startWithUnit builds a
 * hidden node that copies the monster's transform and holds a cached skeleton. Each round shows it
 * over the first target, or over the battle space center if there is none, and plays the slash.
 * Damage lands 0.1 s into the slash, the node hides when the slash ends, and the next round starts
 * after interval seconds until count rounds are done. stop removes the node and marks the skill
 * done.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
//	魔女技能
	public class MonsterSkill101 : MonsterFollower
	{
		/// <summary>
		/// Timer shared by all stages and reset by the status setter on entering each stage.
		/// </summary>
		private float _currentDelay;
		private float _attackDelay;
		private float _delay;

		private int _currentCount;
		/// <summary>
		/// Rounds to play and the pause between rounds, read from the top-level parameters.
		/// </summary>
		private int _count;
		private float _interval;

//实际在显示的动画对象
		private CCNode _saNode;
		private Spine.Unity.SkeletonAnimation _sa;

		/// <summary>
		/// Target picked at the start of the current round; it may be null.
		/// </summary>
		private Unit _enemy;
		private MonsterSkill101Status _status;
		private MonsterSkill101Status status
		{
			get
			{
				return _status;
			}
			set
			{
				if (_status == value) {
					return;
				}
				this._status = value;

				//处理状态变化
				if (_status == MonsterSkill101Status.Prepare) {
					// Prepare passes straight into Animate through the setter, so the first round
					// starts inside startWithUnit.
					this.status = MonsterSkill101Status.Animate;
				} else if (_status == MonsterSkill101Status.Animate) {
					this._saNode.visible = true;
					this._currentDelay = 0f;
					this.createBullet();
				} else if (_status == MonsterSkill101Status.Attack) {
					this._currentDelay = 0f;
					this.triggerEnemeyDamage();
				} else if (_status == MonsterSkill101Status.AttackOver) {
					this._currentDelay = 0f;
					this._saNode.visible = false;
				} else if (_status == MonsterSkill101Status.Over) {
					//销毁
					this._normalOver = true;
				}
			}
		}

		public MonsterSkill101() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			this._interval = parameters.floatValue("interval");
			this._count = parameters.intValue("count");
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			Monster monster = this.unit as Monster;

			// The node is added beside the monster under the same parent and z order, with the
			// monster's position, scale and rotation, so the slash skeleton can be moved on its
			// own.
			CCNode node = CCNode.node("Node");
			monster.node.parent.addChild(node, monster.node.zOrder);
			node.position = monster.node.position;
			node.scaleX = monster.node.scaleX;
			node.scaleY = monster.node.scaleY;
			node.rotation = monster.node.rotation;

			Spine.Unity.SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("Monster2081", false);
			node.addChild(sa, monster.sa.zOrder);
			sa.position = monster.sa.position;
			sa.scaleX = monster.sa.scaleX;
			sa.scaleY = monster.sa.scaleY;
			sa.rotation = monster.sa.rotation;

			this._saNode = node;
			this._saNode.visible = false;
			this._sa = sa;
			this._enemy = null;
			status = MonsterSkill101Status.Prepare;
		}

		public override void stop()
		{
			// The node is removed before the switch to Over; the Over branch of the setter does
			// not use it.
			INodeChild.removeFromParent(ref this._saNode);
			this._sa = null;

			status = MonsterSkill101Status.Over;
			base.stop();
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (_status == MonsterSkill101Status.Animate) {
				this._currentDelay += dt;
				if (_currentDelay >= this._attackDelay) {
					status = MonsterSkill101Status.Attack;
				}
			} else if (_status == MonsterSkill101Status.Attack) {
				this._currentDelay += dt;
				//打击时间结束
				if (_currentDelay >= _delay) {
					status = MonsterSkill101Status.AttackOver;
				}
			} else if (_status == MonsterSkill101Status.AttackOver) {
				this._currentDelay += dt;
				//打击时间结束
				if (_currentDelay >= _interval) {
					// The count rises in createBullet, so with count 3 the third AttackOver leads
					// to Over instead of another round.
					if (this._currentCount >= this._count) {
						status = MonsterSkill101Status.Over;
					} else {
						status = MonsterSkill101Status.Animate;
					}
				}
			}
		}

		private void createBullet() {
			soundManager.addSound("MonsterCounterHelperSlice");

			string _animateName = "heromode_atk2_2";
			Spine.TrackEntry track = this._sa.setAnimationForTrack(0, _animateName, false);
			this._attackDelay = 0.1f;
			// The Attack stage lasts for the rest of the slash animation: a 1.0 s clip gives 0.1 s
			// before the hit and 0.9 s after it.
			this._delay = track.Animation.Duration - this._attackDelay;

			this._enemy = _target.getFirstTarget();

			if (this._enemy == null) {
				BattleData battleData = unit.baseNode.baseData as BattleData;
				Vector3 spaceCenter = battleData.spaceCenter;

				this._saNode.position = spaceCenter;
			} else {
				this._saNode.position = this._enemy.position;
			}

			this._currentCount++;
		}

		private void triggerEnemeyDamage() {
			// Damage is skipped when the round had no target or the target can no longer be hit.
			if (this._enemy == null || !this._enemy.assailable) {
				return;
			}

			triggerTargetDamage(this._enemy);
		}
	}
}
