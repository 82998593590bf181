/*
 * Moves a unit along a chain of Bezier curves read from the "curve" list, each curve approximated
 * by 100 straight chords. getTotalCurve samples every curve once at start. update then spends
 * speed times dt along the current curve's chords, keeping each chord's unwalked fraction in
 * remainRate. updateIndex switches to the next curve, loops back, or sets the Over status. Every
 * frame's position is recorded in _vecIndexes, so locusRollBack can return the path state to the
 * recorded point nearest the unit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	class BezierPointObject
	{
		public Vector3 startVec;
		public Vector3 stopVec;
		public float l;
		public float remainRate;
		public float radian;
	}

	class BezierIndexObject
	{
		public Vector3 vec;
		public int index;
		public int lIdx;
		public float remainRate;
	}

	public class BezierLocus : Locus
	{
		private int _index;
		private List<Dictionary<string, object>> _cs;
		private ExtendList<BezierPointObject> _ls;
		private int _lIdx;
		private ExtendList<ExtendList<BezierPointObject>> _tls;
		private bool _needRotate;

		private float _totalLength;
		private float _currLength;
		private List<BezierIndexObject> _vecIndexes;
		private bool _loop;

		BezierLocusStatus _status;

		BezierLocusStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				_status = value;
				if (_status == BezierLocusStatus.Over)
				{
					arriveTarget();
					if (unit.group == UnitGroup.Boss)
					{
						unit.otherData.UnitLocusOver  = true;
					}
					// With needUpdateLinearVel and at least two recorded positions, the unit keeps
					// moving at 10 along the direction of its last recorded step after arrival.
					bool needUpdateLinearVel = _config.boolValue("needUpdateLinearVel", false);
					if (needUpdateLinearVel)
					{
						if (_vecIndexes.Count >= 2)
						{
							Vector3 tmpVec = _vecIndexes[_vecIndexes.Count - 1].vec;
							Vector3 lastVec = _vecIndexes[_vecIndexes.Count - 2].vec;
							float radian = lastVec.radian(tmpVec);
							this.unit.updateLinearVelocity(10f, radian);
						}
					}
				}
			}
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_cs = parameters["curve"].toList<Dictionary<string, object>>();
			_needRotate = parameters.boolValue("needRotate", false);
			_tls = new ExtendList<ExtendList<BezierPointObject>>();
			_vecIndexes = new List<BezierIndexObject>();

			_loop = parameters.boolValue("loop", false);
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			if (this.unit.group != UnitGroup.Monster)
			{
				this.unit.fixAngleType = _needRotate ? FixAngleType.Skeleton : FixAngleType.BehindShoulder;
			}
			getTotalCurve();
			updateIndex(0);
			status = BezierLocusStatus.Stay;
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (_status == BezierLocusStatus.Stay)
			{
				bool over = false;
				// Distance to travel this frame; chords are consumed in order until it is used up.
				float delta = speed.toMP() * dt;
				if (delta.isZero())
				{
					return;
				}
				_currLength += delta;
				Vector3 nVec = Vector3.zero;
				while (true)
				{
					// Past the last chord: snap to its end, record it with zero remaining, and
					// flag the curve as finished.
					if (_lIdx >= _ls.Count)
					{
						BezierPointObject pointObj = _ls[_lIdx - 1];
						nVec = pointObj.stopVec;
						over = true;
						BezierIndexObject record = new BezierIndexObject();
						record.vec = nVec;
						record.index = _index;
						record.lIdx = _lIdx - 1;
						record.remainRate = 0;
						_vecIndexes.Add(record);
						break;
					}
					BezierPointObject point = _ls[_lIdx];
					float rRate = point.remainRate;
					float l = point.l;
					// r is the still-unwalked length of this chord. Example: l 4, remainRate 0.5
					// and delta 1.5 give r 2 and a new remainRate of (2 - 1.5) / 4 = 0.125, so the
					// unit sits 4 × 0.875 = 3.5 along the chord.
					float r = rRate * l;
					if (r >= delta)
					{
						float n = (r - delta) / l;
						point.remainRate = n;
						Vector3 svec = point.startVec;
						float radian = point.radian;
						nVec = new Vector3(svec.x + Mathf.Cos(radian) * l * (1 - n), svec.y + Mathf.Sin(radian) * l * (1 - n));
						BezierIndexObject record = new BezierIndexObject();
						record.vec = nVec;
						record.index = _index;
						record.lIdx = _lIdx;
						// The record keeps the chord's remaining fraction from before this frame's
						// step, which locusRollBack restores.
						record.remainRate = rRate;
						_vecIndexes.Add(record);
						break;
					}
					else
					{
						// The whole chord fits inside delta, so it is emptied and the rest of
						// delta carries to the next chord.
						delta -= r;
						point.remainRate = 0;
						_lIdx++;
					}
				}
				Vector3 oVec = unit.bodyCenter;
				unit.setBodyPosition(nVec);
                // Facing follows the step from the previous center to the new one.
                float angle = oVec.radian(nVec);
				unit.fixAngle(angle);
				if (unit.group == UnitGroup.Monster)
				{
					// Monsters receive the share of the sampled total length walked so far.
					float rate = _currLength / _totalLength;
					unit.invokeMethod("moveRate", rate);
				}
				if (over)
				{
					updateIndex(_index + 1);
				}
			}
		}

		public override void stop()
		{
			base.stop();
		}

		void updateIndex(int idx)
		{
			_index = idx;
			// Past the last curve: looping refills every chord to full and restarts at curve 0;
			// otherwise Over is set and _ls stays on the last curve.
			if (_index >= _cs.Count)
			{
				if (_loop)
				{
					_index = 0;
					foreach (var curveChords in _tls.ToArray)
					{
						foreach (var chord in curveChords.ToArray)
						{
							chord.remainRate = 1;
						}
					}
				}
				else
				{
					status = BezierLocusStatus.Over;
					return;
				}
			}
			_ls = _tls[_index];
			_lIdx = 0;
			updateSpeed(_cs[_index]);
		}

		void getTotalCurve()
		{
			Vector3 srcVec = unit.bodyCenter;
			foreach (var curve in _cs)
			{
				List<Vector3> vs = ListConvert.copy<Vector3>(curve["vs"].toList<Vector3>());
				// A curve starts where the previous one ended, or at the unit for the first curve,
				// so that point is prepended as the first control point unless it is already
				// there.
				if (!Vector3.Distance(vs[0], srcVec).isZero())
				{
					vs.Insert(0, srcVec);
				}
				var x0 = srcVec.x;
				var y0 = srcVec.y;

				int N = 100;
				int L = vs.Count;
				int n = L - 1;
				// The weights are Bernstein terms n!/(j!(n-j)!) · (1-t)^(n-j) · t^j, with t
				// stepping from 0.01 to 1 over 100 samples; with three control points at t 0.5
				// they are 0.25, 0.5 and 0.25.
				int nFac = getFac(n);
				float nRate = 1.0f / N;
				float rate = 0;
				ExtendList<BezierPointObject> chords = new ExtendList<BezierPointObject>();
				for (int i = 0; i < N; i++)
				{
					rate += nRate;
					float xSum = 0;
					float ySum = 0;
					for (int j = 0; j < L; j++)
					{
						float rateVal = nFac / getFac(j) / getFac(n - j) * Mathf.Pow(1 - rate, n - j) * Mathf.Pow(rate, j);
						Vector3 linePoint = vs[j];
						xSum += rateVal * linePoint.x;
						ySum += rateVal * linePoint.y;
					}

					// Each sample closes a chord from the previous sample; the first chord starts
					// at srcVec.
					var startV = new Vector3(x0, y0);
					var stopV = new Vector3(xSum, ySum);
					var dis = Vector3.Distance(new Vector3(x0, y0), new Vector3(xSum, ySum));

					BezierPointObject chord = new BezierPointObject();
					chord.startVec = startV;
					chord.stopVec = stopV;
					chord.l = dis;
					chord.remainRate = 1;
					chord.radian = startV.radian(stopV);

					chords.Add(chord);

					x0 = xSum;
					y0 = ySum;

					_totalLength += dis;
				}

				_tls.Add(chords);
				// The next curve begins at this curve's last control point, which is where t 1
				// lands.
				srcVec = vs[vs.Count - 1];
			}
		}

		/// <summary>
		/// Recursive factorial; 0 and 1 give 1.
		/// </summary>
		int getFac(int n)
		{
			int result;
			if (n == 0 || n == 1)
			{
				result = 1;
			}
			else
			{
				result = getFac(n - 1) * n;
			}
			return result;
		}

		/// <summary>
		/// Restores the path state to the recorded position closest to the unit, then refills the
		/// chords of later records and drops those records.
		/// </summary>
		public override void locusRollBack()
		{
			if (_vecIndexes.Count == 0)
				return;

			Vector3 vec = unit.bodyCenter;
			float dis = float.MaxValue;
			int idx = 0;
			// Scans from the newest record back while the distance keeps shrinking. The first
			// increase marks the nearest record at i + 1; if no increase occurs, the oldest record
			// (0) is used.
			for (int i = _vecIndexes.Count - 1; i >= 0; i--)
			{
				BezierIndexObject indexObj = _vecIndexes[i];
				Vector3 o = indexObj.vec;
				float d = Vector3.Distance(vec, o);
				if (d > dis)
				{
					idx = Mathf.Min(i + 1, _vecIndexes.Count - 1);
					break;
				}
				dis = d;
			}
			BezierIndexObject curr = _vecIndexes[idx];
			if (_index != curr.index)
			{
				_index = curr.index;
				_ls = _tls[_index];
				updateSpeed(_cs[_index]);
			}
			_lIdx = curr.lIdx;

			// Restoring the chord's saved remainder lets update resume partway along that chord.
			BezierPointObject restoredChord = _tls[_index][_lIdx];
			restoredChord.remainRate = curr.remainRate;

			for (int i = idx + 1; i < _vecIndexes.Count; i++)
			{
				BezierIndexObject record = _vecIndexes[i];
				int curveIndex = record.index;
				int chordIndex = record.lIdx;

				if (curveIndex >= _tls.Count || curveIndex < 0)
					continue;

				var chords = _tls[curveIndex];
				if (chordIndex >= chords.Count || chordIndex < 0)
					continue;

				var chord = chords[chordIndex];
				chord.remainRate = 1;
			}

			int removeStart = Mathf.Min(idx + 1, _vecIndexes.Count - 1);
			int length = _vecIndexes.Count - removeStart;
			_vecIndexes.RemoveRange(removeStart, length);
		}
	}
}
