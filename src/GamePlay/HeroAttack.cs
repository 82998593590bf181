/*
 * Runs a hero's normal attack as a timed state machine. Prepare plays the touch or normal attack
 * loop for a delay taken from the weapon's attack config. Attack then waits out the rest of the
 * weapon cooldown, and AttackOver stops the attack action. For weapons whose config sets
 * dependAnimation, the attack object comes from a Spine animation event; for the others it is
 * created when Attack begins. completeAnimation replays the loop while the attack runs and, once
 * it ends, fires the last valid attack command and restores the flying track.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class HeroAttack : SkillInterval
	{
		public static string HeroNormalAttackAnimate = "NormalAttack";
		public static string HeroTouchAttackAnimate = "TouchAttack";

		private bool _normalOver = false;
		private float _currentDelay = 0;
		private float _delay;

		private HeroAttackStatus _status;

		/// <summary>
		/// Setting the current status again does nothing, so the timer is not reset and the
		/// animation is not restarted. Any real change clears _currentDelay before the new phase is
		/// set up.
		/// </summary>
		private HeroAttackStatus status
		{
			get { return _status; }
			set
			{
				if(_status == value)
				{
					return;
				}
				_currentDelay = 0;
				_status = value;

				Hero hero = (Hero)unit;
				if(_status == HeroAttackStatus.Prepare)
				{
					Dictionary<string, object> configAttack = hero.getAttackConfig(hero.attackManager.weaponData.configType);
					_delay = DictionaryConvert.floatValue(configAttack, "delay");

					BattleUI battleUI = this.battleUI;
					if(battleUI.skillBox.operationNode.touching)
					{
						hero.setTrack(HeroTouchAttackAnimate, true);
					}else {
						hero.setTrack(HeroNormalAttackAnimate, true);
					}
					// Running a zero-length tick at once lets a zero delay move straight into
					// Attack within this same call, instead of waiting a frame.
					update(0);
				}else if(_status == HeroAttackStatus.Attack)
				{
					bool dependAnimation = DictionaryConvert.boolValue(hero.attackManager.weaponData.config, "dependAnimation");
					if(dependAnimation == false)
					{
						createAttackInstance();
					}
					// Attack lasts whatever the cooldown leaves after the prepare delay: a
					// cooldown of 0.5 and a delay of 0.2 give 0.3 seconds. createAttackInstance
					// above still receives the prepare delay, because it runs before this
					// reassignment.
					_delay = hero.data.attackCooldownData.cooldown - _delay;
				}else if(_status == HeroAttackStatus.AttackOver)
				{
					hero.node.stopActionByTag<HeroAnimateTag>(HeroAnimateTag.Attack);
				}
				else if (_status == HeroAttackStatus.Over)
				{
					_normalOver = true;
				}
			}
		}

		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);

			_normalOver = false;
		}

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);

			Hero hero = (Hero)this.unit;
			// The weapon cooldown is copied onto the hero before Prepare, so the length of the
			// Attack phase follows the current weapon.
			hero.data.attackCooldownData.cooldown = hero.attackManager.weaponData.cooldown;
			status = HeroAttackStatus.Prepare;
		}

		public override void update (float dt)
		{
			base.update (dt);

			if(_status == HeroAttackStatus.Prepare)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					status = HeroAttackStatus.Attack;
				}
			}else if(_status == HeroAttackStatus.Attack)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					status = HeroAttackStatus.AttackOver;
				}
			}

		}

		public override bool isDone ()
		{
			return _normalOver;
		}

		public override void resetElapsed (Dictionary<string, object> parameters)
		{
			base.resetElapsed (parameters);

			// Restarts the cycle; if the status is already Prepare, the setter ignores it.
			status = HeroAttackStatus.Prepare;
		}

		private void createAttackInstance ()
		{
			Hero hero = (Hero)unit;
			hero.attackManager.createNormalAttack(_delay);
		}

		public override void runAnimationEvent (Spine.Event eventObject)
		{
			Hero hero = ((Hero)unit);
			// Attacks are spawned here only for weapons that depend on animation. It also requires
			// the attack box to be enabled, the hero to be Normal and no monster to be combined.
			bool boolean = DictionaryConvert.boolValue(hero.attackManager.weaponData.config, "dependAnimation");
			if(boolean == false)
			{
				return;
			}

			BattleUI battleUI = (BattleUI)hero.baseNode.baseUI;
			if(battleUI.skillBox.attackBox.enable == false)
			{
				return;
			}

			if(hero.status != HeroStatus.Normal)
			{
				return;
			}

			if(hero.combineMonster != null)
			{
				return;
			}

			string name = eventObject.Data.Name;
			// The event name is split on dots. The first part must equal SpineEventType.Counter
			// and the last must equal CounterActionCreate. The second part names what is created;
			// HeroArrowBullet also plays the hunter attack sound.
			string[] eventKeys = name.Split('.');

			string targetKey = eventKeys[0];
			if(targetKey == SpineEventType.Counter)
			{
				string actionKey = eventKeys[eventKeys.Length-1];
				if(actionKey == SpineEventType.CounterActionCreate)
				{
					createAttackInstance();

					string createAction = eventKeys[1];
					if(createAction == "HeroArrowBullet")
					{
						this.soundManager.addSound("HeroHunterAttack");
					}
				}
			}
		}

		public override void completeAnimation ()
		{
			Hero hero = (Hero)this.unit;
			if(hero.checkCanResetAnimate() == false)
			{
				return;
			}

			// Only runs when the hero allows its animation to be reset. The loop is replayed with
			// the extra false argument. In fly-move, a stick x of exactly zero leaves the current
			// track as it is.
			if(status == HeroAttackStatus.Prepare || status == HeroAttackStatus.Attack)
			{
				BattleUI battleUI = this.battleUI;
				if(battleUI.skillBox.operationNode.touching)
				{
					hero.setTrack(HeroTouchAttackAnimate, true, false);
				}else {
					hero.setTrack(HeroNormalAttackAnimate, true, false);
				}
			}else if(_status == HeroAttackStatus.AttackOver)
			{
				BattleNode battleNode = this.battleNode;
				battleNode.commandManager.triggerLastValidAttackCommand();

				if(hero.isFlyFloat)
				{
					hero.setTrack(HeroTrack.FlyFloat, false, false);
				}else if(hero.isFlyMove)
				{
					if(hero.stickDirection.x < 0)
					{
						hero.setTrack(HeroTrack.FlyBack, false, false);
					}else if(hero.stickDirection.x > 0)
					{
						hero.setTrack(HeroTrack.FlyMove, false, false);
					}
				}
			}
		}
	}
}
