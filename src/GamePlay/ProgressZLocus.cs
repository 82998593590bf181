/*
 * Drives a unit along a zigzag of segments, each with its own speed and angle. startWithUnit reads
 * the begin point and endVec, sorts the "progress" list into travel order and applies the first
 * entry. update switches to the next entry once the estimated time to reach that entry's
 * horizontal progress point has passed. A missing or empty list ends the locus at once. After the
 * last entry the delay becomes float.MaxValue, so the final segment holds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class ProgressZLocus : Locus
    {
        #region private
        
        int _progressIndex;
		Vector3 _beginVec;
		Vector3 _endVec;
        float _currentDelay;
        float _delay;
		float _radian;
		List<object> _ps;

		#endregion

        #region super methods

        public ProgressZLocus()
        {

        }

        public override void  initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
        }

        public override void  startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
			
            _progressIndex = 0;

			_beginVec = this.unit.damageCenter;
			_endVec = _config.vector3Value("endVec");
			_ps = _config.listValue("progress");
			if (_ps == null || _ps.Count == 0)
			{
				_normalOver = true;
				return;
			}
			else
			{
				// Moving left sorts progress in descending order, and moving right sorts it
				// ascending.
				if (_beginVec.x > _endVec.x)
				{
					_ps.Sort(delegate(object x, object y) {
						Dictionary<string, object> xd = x.toDictionary();
						Dictionary<string, object> yd = y.toDictionary();
						return xd.floatValue("progress").CompareTo(yd.floatValue("progress")) * -1;
				    });
				}
				else
				{
					_ps.Sort(delegate(object x, object y) {
						Dictionary<string, object> xd = x.toDictionary();
						Dictionary<string, object> yd = y.toDictionary();
						return xd.floatValue("progress").CompareTo(yd.floatValue("progress"));
				    });
				}
			}
			
            updateMove(false);
        }

        public override void  update(float dt)
        {
            base.update(dt);

			if (_continuousUpdate)
			{
				unit.updateLinearVelocity(this._speed, _radian);
			}

            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                updateMove(true);
            }
        }

        void updateMove(bool update)
        {
            if (update)
            {
                _progressIndex++;
            }
			_currentDelay = 0;

			// _progressIndex needs no bounds check here, because the last entry sets an
			// unreachable delay and stops further advances.
			Dictionary<string, object> dic = _ps[_progressIndex].toDictionary();
			_speed = dic.floatValue("speed");
			_radian = dic.floatValue("angle").toRadian();
            this.unit.updateLinearVelocity(this._speed, _radian);

			// 下一个点
			int next = _progressIndex + 1;
			if (next >= _ps.Count)
			{
				_delay = float.MaxValue;
				return;
			}
			
			Dictionary<string, object> ndic = _ps[next].toDictionary();

			BattleData bd = this.battleData;
			Rect point = bd.spaceBox;
			Vector3 bodyPoint = this.unit.damageCenter;
			// Progress is a fraction of the space box width. For example, box x 0, width 100 and
			// progress 0.5 give sx = 50.
			float sx = point.x + point.width * ndic.floatValue("progress");
			// The target y is the body's y offset by (body x − sx) times the tangent of the
			// current heading. The delay is the distance to that point divided by speed.
			Vector3 tpoint = new Vector3(sx, (bodyPoint.x - sx) * Mathf.Tan(_radian) + bodyPoint.y);
			_delay = Vector3.Distance(this.unit.damageCenter, tpoint).toDP() / this._speed;
        }

		#endregion
    }
}
