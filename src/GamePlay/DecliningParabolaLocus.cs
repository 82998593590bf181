/*
 * Moves a unit from a start point to a target along a parabola through a vertex. The unit gets a
 * straight velocity toward the target, and each update snaps the coordinate it reached onto the
 * curve, turns it along the step just taken, and calls arriveTarget once it is within 0.5 (after
 * toMP) of the target.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class DecliningParabolaLocus : Locus
    {
        private Vector3 _vertex;
        private Vector3 _targetVec;
        private Vector3 _startVec;

        private float _a, _b, _c;
        private float _radian;

        private Vector3 _prevVec = Vector3.zero;
        private float _cos, _sin;
        private bool _vertical;
        private float _tRadian;

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _startVec = parameters.vector3Value("startVec");
            _targetVec = parameters.vector3Value("targetVec");
            _vertex = parameters.vector3Value("vertex");
            _radian = parameters.floatValue("radian");
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            _prevVec = this.unit.bodyCenter;

            _cos = Mathf.Cos(_radian);
            _sin = Mathf.Sin(_radian);

            // A nonzero sine makes the curve y as a function of x; with radian 0 the sine is 0,
            // and x is taken as a function of y instead.
            _vertical = !_sin.isAbsZero();

            _tRadian = _startVec.radian(_targetVec);

            // Coefficients come from the vertex, start and target, and are applied in update as
            // a*t*t + b*t + c.
            var parabolaData = Vector3Convert.getParabolaConfig(_vertex, _startVec, _targetVec, _vertical);
            _a = parabolaData.a;
            _b = parabolaData.b;
            _c = parabolaData.c;

            this.unit.updateLinearVelocity(_speed, _tRadian);
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_continuousUpdate)
            {
                unit.updateLinearVelocity(_speed, _tRadian);
            }

            Vector3 bodyCenter = unit.bodyCenter;

            float x = bodyCenter.x;
            float y = bodyCenter.y;

            Vector3 currentVec = Vector3.zero;

            if (_vertical)
            {
                currentVec = new Vector3(x, x * x * _a + x * _b + _c);
            }
            else
            {
                currentVec = new Vector3(y * y * _a + y * _b + _c, y);
            }

            unit.setBodyPosition(currentVec);

            // Facing follows the chord from the previous snapped point, which approximates the
            // curve's tangent.
            unit.fixAngle(_prevVec.radian(currentVec));

            _prevVec = unit.bodyCenter;

            if (_prevVec.similar(_targetVec, FloatConvert.toMP(0.5f)))
            {
                arriveTarget();
            }
        }

        public override void stop()
        {
            unit.removeLinearVelocity();
            base.stop();
        }
    }
}
