/*
 * Steers a unit straight at a target unit and re-aims every frame, or flies at a fixed start angle
 * when there is none. The aim point is the target's damage center shifted by _targetVecRate times
 * half its collision size. A target that is deleted or no longer assailable is dropped, and with
 * needCheckTarget a new one is taken from a SkillTarget query that uses this locus as data source.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class DirectFollowLocus : Locus
    {
        private bool _needCheckTarget;

        private Unit _targetUnit;
        private bool targetExist;
        private Vector3 _targetVecRate;
        private Vector3 _targetVec;

        private float _startRadian;

        private Unit targetUnit
        {
            set
            {
                _targetUnit = value;
                targetExist = _targetUnit != null;
            }
        }

        private string target;

        private bool _removeLinearVelocityByNoTarget;

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            targetUnit = parameters.objectValue("targetUnit", null) as Unit;
            _targetVecRate = parameters.vector3Value("targetVecRate");
            target = parameters.dictionaryValue("target").stringValue("target", SkillTarget.TargetEnemy);
            _startRadian = parameters.floatValue("startRadian");
            _needCheckTarget = parameters.boolValue("needCheckTarget", false);

            _removeLinearVelocityByNoTarget = parameters.boolValue("removeLinearVelocityByNoTarget");
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            if (targetExist)
            {
                Vector2 targetSize = _targetUnit.getBodyCollisionSize();
                // Example: collision size (2, 4) and rate (1, -1) give an offset of (1, -2) from
                // the damage center.
                _targetVec = _targetUnit.damageCenter +  new Vector3(_targetVecRate.x * targetSize.x * 0.5f, _targetVecRate.y * targetSize.y * 0.5f);
                this.unit.updateLinearVelocity(_speed, _targetVec);
            }
            else
            {
                this.unit.updateLinearVelocity(_speed, _startRadian);
            }
            this.unit.fixAngleByLinearVelocity();
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (targetExist)
            {
                if (_targetUnit.waitingDelete || !_targetUnit.assailable)
                {
                    targetUnit = null;
                }
            }

            if (!targetExist && _needCheckTarget)
            {
                SkillTarget skillTarget = SkillTarget.getSkillTarget(target);
                skillTarget.dataSource = this;
                targetUnit = skillTarget.getFirstTarget();
            }

            if (targetExist)
            {
                Vector2 targetSize = _targetUnit.getBodyCollisionSize();
                _targetVec = _targetUnit.damageCenter +  new Vector3(_targetVecRate.x * targetSize.x * 0.5f, _targetVecRate.y * targetSize.y * 0.5f);
                unit.updateLinearVelocity(_speed, _targetVec);
                unit.fixAngleByLinearVelocity();

                // With a target, the velocity is rebuilt from _speed every frame, so a pending
                // speed change is already applied and the flag is just cleared.
                if (_speedDirty)
                {
                    _speedDirty = false;
                }
            }
            else if (_removeLinearVelocityByNoTarget)
            {
                unit.removeLinearVelocity();
            }
            else
            {
                // Without a target, a speed change keeps the current heading and only rescales the
                // velocity.
                if (_speedDirty)
                {
                    unit.updateLinearVelocity(_speed, ((Vector3)unit.getBodyVelocity()).radian());
                    _speedDirty = false;
                }
            }

            // Arrival is tested against the last aim point, which is kept after the target is
            // lost.
            if (unit.bodyCenter.similar(_targetVec, FloatConvert.toMP(0.5f)))
            {
                arriveTarget();
            }
        }

        public override void stop()
        {
            unit.removeLinearVelocity();
            targetUnit = null;
            base.stop();
        }

        public override void resetElapsed(Dictionary<string, object> parameters)
        {
            base.resetElapsed(parameters);
            // Only the target and offset rate are replaced; the velocity is re-aimed on the next
            // update.
            targetUnit = parameters.objectValue("targetUnit", null) as Unit;
            _targetVecRate = parameters.vector3Value("targetVecRate");
        }
    }
}
