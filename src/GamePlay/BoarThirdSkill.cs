/*
 * Runs a boar charge. Prepare stops the boss, turns it toward the configured "angle" and plays a
 * prepare track, then Stay sets a linear velocity along that direction at the config "speed".
 * During Stay, each assailable unit listed by the damage object is damaged once and noted in
 * _attackUnits. When the boss is no longer inside its leave box, the boss suicides and the skill
 * is marked done. Presolve contacts are passed to beginContact.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using Facebook.Unity;
using System.Linq;


namespace GamePlay
{
	public class BoarThirdSkill : BoarSkill
	{	
		private string BossTrackBoarThirdSkillPrepare = "BoarThirdSkillPrepare";
		private string BossTrackBoarThirdSkill = "BoarThirdSkill";

        private float _currentDelay;

        private float _delay;

        /// <summary>
        /// Direction of the charge, worked out once in Prepare and reused for the velocity in Stay.
        /// </summary>
        private float _targetRadian;

        private List<Unit> _attackUnits;

        private BoarThirdSkillStatus _status;

        private BoarThirdSkillStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                Boss boss = (Boss)unit;
                if (_status == BoarThirdSkillStatus.Prepare)
                {
                    _delay = boss.setTrack(BossTrackBoarThirdSkillPrepare);
                    _targetRadian = boss.getRadianByStraightUp(_config.floatValue("angle", 0f));
                    boss.removeLinearVelocity();
                    Vector3 boss_vec = boss.damageCenter;
                    Vector3 target_vec = boss_vec + _targetRadian.toV3();
					// startRotate is given a point offset from damageCenter along _targetRadian,
					// not the angle itself.
					startRotate(0.1f, target_vec);
                }
                else if (_status == BoarThirdSkillStatus.Stay)
                {
					boss.track = BossTrackBoarThirdSkill;
					float speed = _config.floatValue("speed", 0f);
					boss.updateLinearVelocity(speed, _targetRadian);
                }
                _currentDelay = 0f;
            }
        }

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
            _attackUnits = new List<Unit>();
            // With contact triggering off, hits come from the loop over damageUnits in update.
            _damageObject.damageType = DamageType.Continue;
            _damageObject.triggerDamageWhenContact = false;
		}

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            Boss boss = (Boss)this.unit;
            boss.presolveContactEnemyCount++;
            boss.addFixNextFunc("removeSkill", CommonDefine.Locus, true, 0);
            boss.addFixNextFunc("removeSkill", CommonDefine.SuicideControl, true, 0);
            status = BoarThirdSkillStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == BoarThirdSkillStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = BoarThirdSkillStatus.Stay;
                }
            }
            else if (_status == BoarThirdSkillStatus.Stay)
            {
                DamageUnitObject[] units = _damageObject.damageUnits.ToArray;
                foreach (DamageUnitObject damageUnit in units)
                {
                    Unit u = damageUnit.unit;
                    // Each unit is damaged at most once per charge, even while it stays in
                    // contact.
                    if (_attackUnits.Contains(u))
                    {
                        continue;
                    }
                    // Units that are not assailable are not recorded, so they can still be hit
                    // later if they become assailable.
                    if (u.assailable)
                    {
						triggerTargetDamage(u);
                        _attackUnits.Add(u);
                    }
                }
                Boss boss = (Boss)unit;
                // Leaving the box is the only way Stay ends here; this skill has no Over stage or
                // closing timer.
                if (!boss.checkInsideLeaveBox())
                {
					boss.suicide();
                    _normalOver = true;
                    return;
                }
            }
        }

        public override void stop()
        {
            // Clears the charge velocity, stops the action tagged Animate and sets the node
            // rotation back to zero before the base stop.
            unit.removeLinearVelocity();
            INodeAction.stopActionByTag(unit.node, CommonDefine.Animate);
            unit.node.rotation = 0f;
            base.stop();
        }

		protected override void presolveContact(Contact contact)
		{
			beginContact(contact);
		}

	}
}
